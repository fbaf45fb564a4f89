// Stands in for FarseerGames.FarseerPhysics.Dynamics.Body of Farseer Physics 2: a rigid body in
// pixel units. Forces, torques and impulses are gathered until the next PhysicsSimulator.Update.
// A static body does not move and reports an infinite Mass.
using System;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Dynamics
{
    public class Body
    {
        internal Vector2 position;
        internal float angle; // unwrapped; Rotation wraps it into [0, 2pi)
        internal Vector2 linearVelocity;
        internal float angularVelocity;
        internal float invMass = 1, invInertia = 1;
        internal bool inSimulator;
        float mass = 1, inertia = 1;
        bool isStatic;
        Vector2 force;
        float torque, angularImpulse;

        public Body()
        {
            Enabled = true;
        }

        public Vector2 Position { get { return position; } set { position = value; } }

        public float Rotation
        {
            get
            {
                float r = angle % MathHelper.TwoPi;
                return r < 0 ? r + MathHelper.TwoPi : r;
            }
            set { angle = value; }
        }

        public float TotalRotation { get { return angle; } }
        public Vector2 LinearVelocity { get { return linearVelocity; } set { linearVelocity = value; } }
        public float AngularVelocity { get { return angularVelocity; } set { angularVelocity = value; } }
        public bool Enabled { get; set; }
        public bool IgnoreGravity { get; set; }
        public float RotationalDragCoefficient { get; set; }
        public object Tag { get; set; }

        public bool IsStatic
        {
            get { return isStatic; }
            set
            {
                isStatic = value;
                if (isStatic)
                {
                    linearVelocity = Vector2.Zero;
                    angularVelocity = 0;
                }
                UpdateInverse();
            }
        }

        public float Mass
        {
            get { return isStatic ? float.PositiveInfinity : mass; }
            set { mass = value; UpdateInverse(); }
        }

        public float MomentOfInertia
        {
            set { inertia = value; UpdateInverse(); }
        }

        void UpdateInverse()
        {
            invMass = isStatic || mass <= 0 || float.IsInfinity(mass) ? 0 : 1 / mass;
            invInertia = isStatic || inertia <= 0 || float.IsInfinity(inertia) ? 0 : 1 / inertia;
        }

        internal bool Active { get { return inSimulator && Enabled; } }

        public void ApplyForce(Vector2 force)
        {
            this.force += force;
        }

        public void ApplyForceAtLocalPoint(Vector2 force, Vector2 localPoint)
        {
            ApplyForceAtWorldPoint(force, position + Vector2.Transform(localPoint, Matrix.CreateRotationZ(angle)));
        }

        public void ApplyForceAtWorldPoint(Vector2 force, Vector2 worldPoint)
        {
            Vector2 r = worldPoint - position;
            this.force += force;
            torque += r.X * force.Y - r.Y * force.X;
        }

        public void ApplyTorque(float torque)
        {
            this.torque += torque;
        }

        /// <summary>
        /// The impulse is only summed here and reaches AngularVelocity, scaled by the inverse
        /// inertia, at the next Update; Farseer Physics 2 changes the angular velocity at once.
        /// </summary>
        public void ApplyAngularImpulse(float impulse)
        {
            angularImpulse += impulse;
        }

        public void ClearForce()
        {
            force = Vector2.Zero;
        }

        public void ClearTorque()
        {
            torque = 0;
        }

        public void ClearImpulse()
        {
            angularImpulse = 0;
        }

        public void ResetDynamics()
        {
            linearVelocity = Vector2.Zero;
            angularVelocity = 0;
            ClearForce();
            ClearTorque();
            ClearImpulse();
        }

        // Gathered forces, torques and impulses become velocity; rotational drag is applied implicitly.
        internal void IntegrateVelocity(Vector2 gravity, float dt)
        {
            if (!IgnoreGravity)
                linearVelocity += gravity * dt;
            linearVelocity += force * dt * invMass;
            angularVelocity += (torque * dt + angularImpulse) * invInertia;
            angularVelocity /= 1 + dt * RotationalDragCoefficient * invInertia;
        }

        internal void IntegratePosition(float dt)
        {
            position += linearVelocity * dt;
            angle += angularVelocity * dt;
        }

        internal void ClearAccumulators()
        {
            ClearForce();
            ClearTorque();
            ClearImpulse();
        }
    }
}
