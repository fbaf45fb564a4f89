// Stands in for FarseerGames.FarseerPhysics.Collisions.Geom of Farseer Physics 2: the collision
// polygon of a body (circles are many-sided polygons). Two geoms touch where a vertex of one lies
// inside the other, so a concave polygon works too. A geom takes part only while it and its body
// are in the simulator, its body is enabled and CollisionEnabled is true.
using System;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics.Collisions
{
    public class Geom
    {
        internal Body body;
        internal bool inSimulator;
        internal int id;
        internal float radius; // > 0 for the circles made by GeomFactory
        internal Vector2 min, max; // world bounding box, valid after Refresh
        Vertices localVertices, worldVertices;
        float winding; // +1 or -1, so that edge normals point outward
        Vector2 cachedPosition;
        float cachedAngle = float.NaN;
        static int nextId;

        internal Geom(Body body, Vertices localVertices)
        {
            this.body = body;
            this.localVertices = localVertices;
            worldVertices = new Vertices(localVertices);
            winding = localVertices.GetSignedArea2() >= 0 ? 1 : -1;
            id = nextId++;
            CollisionCategories = CollisionCategory.All;
            CollidesWith = CollisionCategory.All;
            CollisionEnabled = true;
            CollisionResponseEnabled = true;
            FrictionCoefficient = 0.5f;
        }

        public Body Body { get { return body; } }
        public object Tag { get; set; }
        public CollisionEventHandler OnCollision;
        public CollisionCategory CollisionCategories { get; set; }
        public CollisionCategory CollidesWith { get; set; }
        public bool CollisionEnabled { get; set; }
        public bool CollisionResponseEnabled { get; set; } // false: OnCollision only, bodies pass through
        public float FrictionCoefficient { get; set; }
        public float RestitutionCoefficient { get; set; }
        public Vector2 Position { get { return body.position; } }

        // Points relative to the body position, unrotated.
        public Vertices LocalVertices { get { return localVertices; } }

        public Vertices WorldVertices
        {
            get
            {
                Refresh();
                return worldVertices;
            }
        }

        // Is the world point inside this geom?
        public bool Collide(Vector2 worldPoint)
        {
            Refresh();
            return Inside(worldPoint);
        }

        internal void Refresh()
        {
            if (body.position == cachedPosition && body.angle == cachedAngle)
                return;
            cachedPosition = body.position;
            cachedAngle = body.angle;
            float cos = (float)Math.Cos(body.angle), sin = (float)Math.Sin(body.angle);
            min = new Vector2(float.MaxValue);
            max = new Vector2(float.MinValue);
            for (int i = 0; i < localVertices.Count; i++)
            {
                Vector2 l = localVertices[i];
                Vector2 w = body.position + new Vector2(l.X * cos - l.Y * sin, l.X * sin + l.Y * cos);
                worldVertices[i] = w;
                min = Vector2.Min(min, w);
                max = Vector2.Max(max, w);
            }
        }

        internal bool Inside(Vector2 p)
        {
            if (p.X < min.X || p.Y < min.Y || p.X > max.X || p.Y > max.Y)
                return false;
            bool inside = false;
            for (int i = 0, j = worldVertices.Count - 1; i < worldVertices.Count; j = i++)
            {
                Vector2 a = worldVertices[i], b = worldVertices[j];
                if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }

        // Distance from an inside point to the nearest edge, and that edge's outward normal.
        internal float NearestEdge(Vector2 p, out Vector2 normal)
        {
            float best = float.MaxValue;
            normal = Vector2.Zero;
            for (int i = 0; i < worldVertices.Count; i++)
            {
                Vector2 a = worldVertices[i], b = worldVertices[(i + 1) % worldVertices.Count];
                float d = Vertices.DistanceToSegment(p, a, b);
                if (d < best && a != b)
                {
                    best = d;
                    Vector2 e = Vector2.Normalize(b - a);
                    normal = new Vector2(e.Y, -e.X) * winding;
                }
            }
            return best;
        }
    }
}
