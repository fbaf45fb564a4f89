// Stands in for FarseerGames.FarseerPhysics.Factories.JointFactory of Farseer Physics 2: makes
// joints between two bodies and adds them to the simulator. Angles are Body2's rotation minus
// Body1's.
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Dynamics.Joints;

namespace FarseerGames.FarseerPhysics.Factories
{
    public class JointFactory
    {
        static readonly JointFactory instance = new JointFactory();

        public static JointFactory Instance { get { return instance; } }

        public RevoluteJoint CreateRevoluteJoint(PhysicsSimulator physicsSimulator, Body body1, Body body2, Vector2 initialAnchorPosition)
        {
            RevoluteJoint joint = new RevoluteJoint(body1, body2, initialAnchorPosition);
            physicsSimulator.Add(joint);
            return joint;
        }

        public AngleLimitJoint CreateAngleLimitJoint(PhysicsSimulator physicsSimulator, Body body1, Body body2, float min, float max)
        {
            AngleLimitJoint joint = new AngleLimitJoint(body1, body2, min, max);
            physicsSimulator.Add(joint);
            return joint;
        }

        public AngleJoint CreateAngleJoint(PhysicsSimulator physicsSimulator, Body body1, Body body2)
        {
            AngleJoint joint = new AngleJoint(body1, body2);
            physicsSimulator.Add(joint);
            return joint;
        }
    }
}
