using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Dynamics.Joints;
using FarseerGames.FarseerPhysics.Factories;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// Pins two level objects, named by their index in Game1.GameObjects, together at a world
    /// anchor. The objects must be built first.
    /// </summary>
    public class JointClass
    {
        public int body1;
        public int body2;
        public RevoluteJoint Joint;

        public JointClass(Game1 parent, int thebody1, int thebody2, Vector2 anchor)
        {
            body1 = thebody1;
            body2 = thebody2;
            Joint = JointFactory.Instance.CreateRevoluteJoint(parent.physicsSimulator, parent.GameObjects[body1].body, parent.GameObjects[body2].body, anchor);
        }
    }
}
