// Stands in for FarseerGames.FarseerPhysics.PhysicsSimulator of Farseer Physics 2: the world of
// bodies, geoms and joints, stepped by Update(dt) in the game's units (pixels; dt = elapsed
// ms / 100). Add and Remove may be called from any thread; they are queued and carried out at
// the start of the next Update, so a step is never broken. OnCollision handlers run inside Update.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics
{
    public class PhysicsSimulator
    {
        const int Iterations = 30;

        List<Body> bodies = new List<Body>();
        List<Geom> geoms = new List<Geom>();
        List<Joint> joints = new List<Joint>();
        List<KeyValuePair<object, bool>> pending = new List<KeyValuePair<object, bool>>(); // object, add?
        Dictionary<long, Arbiter> arbiters = new Dictionary<long, Arbiter>();

        public PhysicsSimulator(Vector2 gravity)
        {
            Gravity = gravity;
            Enabled = true;
        }

        public Vector2 Gravity { get; set; }

        // While false, Update only carries out queued adds and removes.
        public bool Enabled { get; set; }

        public IEnumerable<Geom> GeomList { get { return geoms; } }

        public void Add(Body body) { Queue(body, true); }
        public void Add(Geom geom) { Queue(geom, true); }
        internal void Add(Joint joint) { Queue(joint, true); }
        public void Remove(Body body) { Queue(body, false); }
        public void Remove(Geom geom) { Queue(geom, false); }
        public void Remove(Joint joint) { Queue(joint, false); } // removing twice is harmless

        // No spring is ever created, so there is nothing to remove.
        public void Remove(Spring spring)
        {
        }

        void Queue(object item, bool add)
        {
            lock (pending)
                pending.Add(new KeyValuePair<object, bool>(item, add));
        }

        void ProcessQueue()
        {
            lock (pending)
            {
                foreach (KeyValuePair<object, bool> p in pending)
                {
                    Body body = p.Key as Body;
                    Geom geom = p.Key as Geom;
                    Joint joint = p.Key as Joint;
                    if (body != null && body.inSimulator != p.Value)
                    {
                        body.inSimulator = p.Value;
                        if (p.Value) bodies.Add(body); else bodies.Remove(body);
                    }
                    if (geom != null && geom.inSimulator != p.Value)
                    {
                        geom.inSimulator = p.Value;
                        if (p.Value) geoms.Add(geom); else geoms.Remove(geom);
                    }
                    if (joint != null)
                    {
                        joints.Remove(joint);
                        if (p.Value) joints.Add(joint);
                    }
                }
                pending.Clear();
            }
        }

        public void Update(float dt, float dtReal)
        {
            ProcessQueue();
            if (!Enabled || dt <= 0)
                return;
            float invDt = 1 / dt;

            List<Arbiter> solving = FindContacts();
            foreach (Body b in bodies)
                if (b.Enabled && !b.IsStatic)
                    b.IntegrateVelocity(Gravity, dt);

            List<Joint> active = joints.FindAll(j => j.Active);
            foreach (Arbiter a in solving)
                a.PreStep(invDt);
            foreach (Joint j in active)
                j.PreStep(invDt);
            for (int i = 0; i < Iterations; i++)
            {
                foreach (Joint j in active)
                    j.ApplyImpulse();
                foreach (Arbiter a in solving)
                    a.ApplyImpulse();
            }

            foreach (Body b in bodies)
            {
                if (b.Enabled && !b.IsStatic)
                    b.IntegratePosition(dt);
                b.ClearAccumulators();
            }
        }

        // Sweeps the geoms' bounding boxes along X, finds the contacts of each overlapping pair
        // that may collide, calls the OnCollision handlers in turn (the second only when the first
        // kept the contact), and returns the pairs to respond to.
        List<Arbiter> FindContacts()
        {
            List<Geom> live = geoms.FindAll(g => g.CollisionEnabled && g.body.Active);
            foreach (Geom g in live)
                g.Refresh();
            live.Sort((a, b) => a.min.X.CompareTo(b.min.X));
            Dictionary<long, Arbiter> next = new Dictionary<long, Arbiter>();
            List<Arbiter> solving = new List<Arbiter>();
            for (int i = 0; i < live.Count; i++)
            {
                Geom a = live[i];
                for (int j = i + 1; j < live.Count && live[j].min.X <= a.max.X; j++)
                {
                    Geom b = live[j];
                    if (b.min.Y > a.max.Y || b.max.Y < a.min.Y || a.body == b.body || (a.body.IsStatic && b.body.IsStatic)
                        || (a.CollisionCategories & b.CollidesWith) == CollisionCategory.None
                        || (b.CollisionCategories & a.CollidesWith) == CollisionCategory.None)
                        continue;
                    Geom g1 = a.id < b.id ? a : b, g2 = a.id < b.id ? b : a;
                    List<ContactPoint> points = Arbiter.Collide(g1, g2);
                    if (points.Count == 0)
                        continue;
                    long key = ((long)g1.id << 32) | (uint)g2.id;
                    Arbiter arbiter;
                    if (!arbiters.TryGetValue(key, out arbiter))
                        arbiter = new Arbiter(g1, g2);
                    arbiter.Update(points);
                    next[key] = arbiter;

                    ContactList list = arbiter.ToContactList();
                    bool respond = true;
                    if (g1.OnCollision != null)
                        respond &= g1.OnCollision(g1, g2, list);
                    if (respond && g2.OnCollision != null)
                        respond = g2.OnCollision(g2, g1, list);
                    if (respond && g1.CollisionResponseEnabled && g2.CollisionResponseEnabled)
                        solving.Add(arbiter);
                }
            }
            arbiters = next;
            return solving;
        }
    }
}
