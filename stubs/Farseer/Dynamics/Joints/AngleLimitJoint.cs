// Stands in for FarseerGames.FarseerPhysics.Dynamics.Joints.AngleLimitJoint of Farseer Physics 2:
// keeps the relative angle Body2.Rotation - Body1.Rotation within [min, max]. Limits may be
// infinite (no limit on that side); min == max locks the angle.
namespace FarseerGames.FarseerPhysics.Dynamics.Joints
{
    public class AngleLimitJoint : Joint
    {
        float min, max, mass, bias, accumulated;
        int side; // 0 free, -1 at min, 1 at max, 2 locked

        internal AngleLimitJoint(Body body1, Body body2, float min, float max)
        {
            this.body1 = body1;
            this.body2 = body2;
            this.min = min;
            this.max = max;
        }

        internal override void PreStep(float invDt)
        {
            float angle = body2.angle - body1.angle;
            float k = body1.invInertia + body2.invInertia + Softness;
            mass = k > 0 ? 1 / k : 0;
            int last = side;
            if (min == max)
            {
                side = 2;
                bias = -BiasFactor * invDt * (angle - min);
            }
            else if (angle <= min + 0.01f)
            {
                side = -1;
                // Inside the limit the bodies may still close the gap within this step.
                bias = angle < min ? -BiasFactor * invDt * (angle - min) : -invDt * (angle - min);
            }
            else if (angle >= max - 0.01f)
            {
                side = 1;
                bias = angle > max ? -BiasFactor * invDt * (angle - max) : -invDt * (angle - max);
            }
            else
                side = 0;
            if (side != last || side == 0)
                accumulated = 0;
            body1.angularVelocity -= body1.invInertia * accumulated;
            body2.angularVelocity += body2.invInertia * accumulated;
        }

        internal override void ApplyImpulse()
        {
            if (side == 0)
                return;
            float impulse = mass * (bias - (body2.angularVelocity - body1.angularVelocity) - Softness * accumulated);
            float old = accumulated;
            accumulated += impulse;
            if (side == -1 && accumulated < 0)
                accumulated = 0;
            if (side == 1 && accumulated > 0)
                accumulated = 0;
            impulse = accumulated - old;
            body1.angularVelocity -= body1.invInertia * impulse;
            body2.angularVelocity += body2.invInertia * impulse;
        }
    }
}
