// Stands in for FarseerGames.FarseerPhysics.Dynamics.Joints.RevoluteJoint of Farseer Physics 2:
// pins two bodies together at an anchor point, about which they turn freely.
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Dynamics.Joints
{
    public class RevoluteJoint : Joint
    {
        Vector2 localAnchor1, localAnchor2, r1, r2, bias, accumulated;
        float m11, m12, m22; // inverse of the 2x2 effective-mass matrix

        /// <summary>
        /// The constructor is internal here, so this joint can only come from JointFactory; Farseer
        /// Physics 2 also lets it be built directly.
        /// </summary>
        internal RevoluteJoint(Body body1, Body body2, Vector2 worldAnchor)
        {
            this.body1 = body1;
            this.body2 = body2;
            localAnchor1 = Vector2.Transform(worldAnchor - body1.position, Matrix.CreateRotationZ(-body1.angle));
            localAnchor2 = Vector2.Transform(worldAnchor - body2.position, Matrix.CreateRotationZ(-body2.angle));
        }

        // The anchor's present world position (on body 1).
        public Vector2 Anchor
        {
            get { return body1.position + Vector2.Transform(localAnchor1, Matrix.CreateRotationZ(body1.angle)); }
        }

        internal override void PreStep(float invDt)
        {
            r1 = Vector2.Transform(localAnchor1, Matrix.CreateRotationZ(body1.angle));
            r2 = Vector2.Transform(localAnchor2, Matrix.CreateRotationZ(body2.angle));
            float im = body1.invMass + body2.invMass, i1 = body1.invInertia, i2 = body2.invInertia;
            float k11 = im + i1 * r1.Y * r1.Y + i2 * r2.Y * r2.Y + Softness;
            float k12 = -i1 * r1.X * r1.Y - i2 * r2.X * r2.Y;
            float k22 = im + i1 * r1.X * r1.X + i2 * r2.X * r2.X + Softness;
            float det = k11 * k22 - k12 * k12;
            if (det != 0)
                det = 1 / det;
            m11 = det * k22;
            m12 = -det * k12;
            m22 = det * k11;
            bias = -BiasFactor * invDt * (body2.position + r2 - body1.position - r1);
            Apply(accumulated);
        }

        internal override void ApplyImpulse()
        {
            Vector2 dv = body2.linearVelocity + new Vector2(-body2.angularVelocity * r2.Y, body2.angularVelocity * r2.X)
                - body1.linearVelocity - new Vector2(-body1.angularVelocity * r1.Y, body1.angularVelocity * r1.X);
            Vector2 v = bias - dv - Softness * accumulated;
            Vector2 impulse = new Vector2(m11 * v.X + m12 * v.Y, m12 * v.X + m22 * v.Y);
            Apply(impulse);
            accumulated += impulse;
        }

        void Apply(Vector2 p)
        {
            body1.linearVelocity -= body1.invMass * p;
            body1.angularVelocity -= body1.invInertia * (r1.X * p.Y - r1.Y * p.X);
            body2.linearVelocity += body2.invMass * p;
            body2.angularVelocity += body2.invInertia * (r2.X * p.Y - r2.Y * p.X);
        }
    }
}
