// Stands in for the collision response inside Farseer Physics 2 (no public type): finds the
// contacts of a pair of geoms and solves them with sequential impulses, friction and Baumgarte
// correction. A contact found again next step (same vertex or edge) warm-starts from its impulses.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics.Collisions
{
    internal class ContactPoint
    {
        public int Id;
        public Vector2 Position, Normal, R1, R2;
        public float Depth, Pn, Pt, MassN, MassT, Bias;
    }

    internal class Arbiter
    {
        const float Slop = 0.5f;          // pixels of depth left uncorrected
        const float Baumgarte = 0.2f;
        const float BounceThreshold = 1f; // approach speed below which there is no bounce

        public Geom Geom1, Geom2;
        public List<ContactPoint> Points = new List<ContactPoint>();
        float friction;

        public Arbiter(Geom geom1, Geom geom2)
        {
            Geom1 = geom1;
            Geom2 = geom2;
        }

        // A circle against anything is met at the circle's rim; two polygons where a vertex of one
        // lies inside the other. Both geoms must be refreshed.
        public static List<ContactPoint> Collide(Geom a, Geom b)
        {
            List<ContactPoint> points = new List<ContactPoint>();
            if (a.radius > 0)
                AddCircle(a, b, 1, points);
            else if (b.radius > 0)
                AddCircle(b, a, -1, points);
            else
            {
                AddInside(a, b, 1, 0, points);
                AddInside(b, a, -1, 1 << 20, points);
            }
            return points;
        }

        static void AddInside(Geom from, Geom into, float sign, int idBase, List<ContactPoint> points)
        {
            Vertices v = from.WorldVertices;
            for (int i = 0; i < v.Count; i++)
            {
                if (!into.Inside(v[i]))
                    continue;
                Vector2 normal;
                float depth = into.NearestEdge(v[i], out normal);
                // Normals run from Geom1 toward Geom2: a vertex of Geom1 is pushed out along -normal.
                points.Add(new ContactPoint { Id = idBase + i, Position = v[i], Normal = -sign * normal, Depth = depth });
            }
        }

        // One contact for each edge of the polygon, or each outer corner, that the circle overlaps.
        // The contact point lies on the line from the circle's centre along the normal, so the
        // circle's spin does not push it off the ground.
        static void AddCircle(Geom circle, Geom polygon, float sign, List<ContactPoint> points)
        {
            Vector2 centre = circle.body.position, n;
            float r = circle.radius;
            if (polygon.Inside(centre))
            {
                float d = polygon.NearestEdge(centre, out n);
                points.Add(new ContactPoint { Id = -1, Position = centre - n * r, Normal = -sign * n, Depth = d + r });
                return;
            }
            Vertices v = polygon.WorldVertices;
            for (int i = 0; i < v.Count; i++)
            {
                Vector2 a = v[i], e = v[(i + 1) % v.Count] - a;
                float t = Vector2.Dot(centre - a, e) / e.LengthSquared();
                if (t > 1 || float.IsNaN(t))
                    continue;
                if (t < 0)
                {
                    // a corner counts only where it is nearer than both edges that meet there
                    Vector2 p = v[(i + v.Count - 1) % v.Count], ep = a - p;
                    if (Vector2.Dot(centre - p, ep) <= ep.LengthSquared())
                        continue;
                    t = 0;
                }
                Vector2 q = a + e * t;
                float dist = (centre - q).Length();
                if (dist >= r || dist == 0)
                    continue;
                n = (centre - q) / dist;
                points.Add(new ContactPoint { Id = i, Position = centre - n * r, Normal = -sign * n, Depth = r - dist });
            }
        }

        // Takes this step's contacts, keeping the impulses of those found again.
        public void Update(List<ContactPoint> fresh)
        {
            foreach (ContactPoint c in fresh)
                foreach (ContactPoint old in Points)
                    if (old.Id == c.Id)
                    {
                        c.Pn = old.Pn;
                        c.Pt = old.Pt;
                    }
            Points = fresh;
        }

        public ContactList ToContactList()
        {
            ContactList list = new ContactList();
            foreach (ContactPoint c in Points)
                list.Add(new Contact { Position = c.Position, Normal = c.Normal, Separation = -c.Depth });
            return list;
        }

        public void PreStep(float invDt)
        {
            Body b1 = Geom1.body, b2 = Geom2.body;
            friction = (float)Math.Sqrt(Geom1.FrictionCoefficient * Geom2.FrictionCoefficient);
            float restitution = Math.Max(Geom1.RestitutionCoefficient, Geom2.RestitutionCoefficient);
            foreach (ContactPoint c in Points)
            {
                c.R1 = c.Position - b1.position;
                c.R2 = c.Position - b2.position;
                Vector2 t = new Vector2(c.Normal.Y, -c.Normal.X);
                c.MassN = InverseOf(Mass(c, c.Normal));
                c.MassT = InverseOf(Mass(c, t));
                c.Bias = Baumgarte * invDt * Math.Max(0, c.Depth - Slop);
                float vn = Vector2.Dot(RelativeVelocity(c), c.Normal);
                if (vn < -BounceThreshold)
                    c.Bias = Math.Max(c.Bias, -restitution * vn);
                Apply(c, c.Pn * c.Normal + c.Pt * t);
            }
        }

        public void ApplyImpulse()
        {
            foreach (ContactPoint c in Points)
            {
                float vn = Vector2.Dot(RelativeVelocity(c), c.Normal);
                float old = c.Pn;
                c.Pn = Math.Max(old + c.MassN * (c.Bias - vn), 0);
                Apply(c, (c.Pn - old) * c.Normal);

                Vector2 t = new Vector2(c.Normal.Y, -c.Normal.X);
                float vt = Vector2.Dot(RelativeVelocity(c), t);
                old = c.Pt;
                c.Pt = MathHelper.Clamp(old - c.MassT * vt, -friction * c.Pn, friction * c.Pn);
                Apply(c, (c.Pt - old) * t);
            }
        }

        static float InverseOf(float k)
        {
            return k > 0 ? 1 / k : 0;
        }

        float Mass(ContactPoint c, Vector2 dir)
        {
            Body b1 = Geom1.body, b2 = Geom2.body;
            float rn1 = c.R1.X * dir.Y - c.R1.Y * dir.X, rn2 = c.R2.X * dir.Y - c.R2.Y * dir.X;
            return b1.invMass + b2.invMass + b1.invInertia * rn1 * rn1 + b2.invInertia * rn2 * rn2;
        }

        Vector2 RelativeVelocity(ContactPoint c)
        {
            Body b1 = Geom1.body, b2 = Geom2.body;
            return b2.linearVelocity + new Vector2(-b2.angularVelocity * c.R2.Y, b2.angularVelocity * c.R2.X)
                - b1.linearVelocity - new Vector2(-b1.angularVelocity * c.R1.Y, b1.angularVelocity * c.R1.X);
        }

        void Apply(ContactPoint c, Vector2 p)
        {
            Body b1 = Geom1.body, b2 = Geom2.body;
            b1.linearVelocity -= b1.invMass * p;
            b1.angularVelocity -= b1.invInertia * (c.R1.X * p.Y - c.R1.Y * p.X);
            b2.linearVelocity += b2.invMass * p;
            b2.angularVelocity += b2.invInertia * (c.R2.X * p.Y - c.R2.Y * p.X);
        }
    }
}
