// Stands in for FarseerGames.FarseerPhysics.Dynamics.Joints.AngleJoint of Farseer Physics 2:
// holds the relative angle Body2.Rotation - Body1.Rotation at TargetAngle.
namespace FarseerGames.FarseerPhysics.Dynamics.Joints
{
    public class AngleJoint : Joint
    {
        float mass, bias, accumulated;

        /// <summary>
        /// The constructor is internal here, so joints can only come from JointFactory; Farseer
        /// Physics 2 also lets a joint be built directly.
        /// </summary>
        internal AngleJoint(Body body1, Body body2)
        {
            this.body1 = body1;
            this.body2 = body2;
        }

        public float TargetAngle { get; set; }

        internal override void PreStep(float invDt)
        {
            float k = body1.invInertia + body2.invInertia + Softness;
            mass = k > 0 ? 1 / k : 0;
            bias = -BiasFactor * invDt * (body2.angle - body1.angle - TargetAngle);
            body1.angularVelocity -= body1.invInertia * accumulated;
            body2.angularVelocity += body2.invInertia * accumulated;
        }

        internal override void ApplyImpulse()
        {
            float impulse = mass * (bias - (body2.angularVelocity - body1.angularVelocity) - Softness * accumulated);
            body1.angularVelocity -= body1.invInertia * impulse;
            body2.angularVelocity += body2.invInertia * impulse;
            accumulated += impulse;
        }
    }
}
