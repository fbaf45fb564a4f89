/*
 * A physics circle that keeps itself rolling by applying torque on every update, and reverses when
 * it stalls. The constructor creates the body and collision shape and adds both to the parent's
 * simulator. It then hooks the parent's collision handler, which has to come after the shape
 * exists.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
#endregion

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class RollingStoneClass
    {
        public bool Selected = false;
        public bool direction = true;
        public Body body;
        public Geom Col;
        private int SlowFrames = 0;
        public Vector2 center;
        private Game1 parent;
        private Vector2 gravity;

        public RollingStoneClass(Game1 theparent, Vector2 thepos)
        {
            parent = theparent;
            CreateCircleObj(thepos);
            gravity = Vector2.Zero;
            Col.OnCollision += new CollisionEventHandler(parent.RollingStondColEvent);
            body.Tag = "rollingstone";
        }

        private void CreateCircleObj(Vector2 Pos)
        {
            // The body has radius 32 and mass 10; the geometry uses the same radius with 32 edges.
            body = BodyFactory.Instance.CreateCircleBody(32f, 10f);
            body.Position = Pos;
            Col = GeomFactory.Instance.CreateCircleGeom(body, 32f, 32);
            parent.physicsSimulator.Add(body);
            parent.physicsSimulator.Add(Col);
        }

        /// <summary>
        /// If the stone moves slower than 2 for more than 10 updates in a row, its direction flips.
        /// While it is moving, direction follows the sign of the X velocity once that is beyond ±1.
        /// Torque is scaled by mass, so the push stays the same relative to the body's weight.
        /// </summary>
        public void Update()
        {
            if (body.LinearVelocity.Length() < 2)
            {
                SlowFrames++;
            }
            else { SlowFrames = 0; }

            if (SlowFrames == 0)
            {
                if (body.LinearVelocity.X > 1f)
                {
                    direction = true;
                }
                else { if (body.LinearVelocity.X < -1f) { direction = false; } }
            }
            if (SlowFrames > 10)
            {
                direction = !direction;
                SlowFrames = 0;
            }

            if (direction)
            {
                body.ApplyTorque(100f * body.Mass);
            }
            else
            {
                body.ApplyTorque(-100f * body.Mass);
            }
        }
    }
}
