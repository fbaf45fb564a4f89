using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// A switch the bike or rider turns on by touching it. Each change of state flips the gravity
    /// field it links to. A switch that does not stay on turns itself off timer ms after the
    /// last touch (0 keeps it on).
    /// </summary>
    public class SwitchesClass
    {
        public Body body;
        public Geom Col;
        public int gravityfieldid;
        public bool StayOn;
        public bool Pan;
        public float timer;
        public bool Activated;
        public bool LastState;
        private float countdown = 0;
        private Game1 parent;

        /// <summary>
        /// A static sensor the size of the switch texture, centred on pos.
        /// </summary>
        public SwitchesClass(Game1 theparent, Vector2 pos, float rotation)
        {
            parent = theparent;
            body = BodyFactory.Instance.CreateRectangleBody(parent.physicsSimulator, parent.SwitchTexture.Width, parent.SwitchTexture.Height, 1.0f);
            Col = GeomFactory.Instance.CreateRectangleGeom(parent.physicsSimulator, body, parent.SwitchTexture.Width, parent.SwitchTexture.Height, 0.0f);
            body.Position = pos;
            body.Rotation = rotation;
            body.IsStatic = true;
            Col.CollisionResponseEnabled = false;
            Col.OnCollision += new CollisionEventHandler(OnCol);
        }

        private bool OnCol(Geom geom1, Geom geom2, ContactList list)
        {
            string tag = geom2.Tag as string;
            if (tag == "wheel1" || tag == "wheel2" || tag == "bike" || tag == "player")
            {
                Activated = true;
                if (!StayOn)
                    countdown = timer;
            }
            return true;
        }

        /// <summary>
        /// Stops a running turn-off countdown (after the level or a checkpoint is restored).
        /// </summary>
        public void Reset()
        {
            countdown = 0;
        }

        public void Update(ref GameTime time, ref GameObjectsClass[] objects, ref GravityFieldClass[] fields)
        {
            if (countdown > 0)
            {
                countdown -= (float)time.ElapsedGameTime.TotalMilliseconds;
                if (countdown <= 0)
                    Activated = false;
            }
            // Fires on the change only; restores set LastState = Activated so they do not fire.
            if (Activated != LastState)
            {
                if (gravityfieldid >= 0 && gravityfieldid < parent.gravityfieldpointer && fields[gravityfieldid] != null)
                    fields[gravityfieldid].on = !fields[gravityfieldid].on;
                LastState = Activated;
            }
        }

        public void Draw(ref SpriteBatch sb)
        {
            Texture2D tex = Activated ? parent.SwitchTextureOn : parent.SwitchTexture;
            sb.Draw(tex, body.Position - parent.camera.pos, null, Color.White, body.Rotation, new Vector2(tex.Width, tex.Height) / 2, 1, SpriteEffects.None, 0);
        }
    }
}
