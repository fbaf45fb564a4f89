/*
 * Represents one collectible token: a 64 by 64 physics rectangle with no gravity, whose collision
 * callback marks it collected and plays pickup feedback the first time. Draw tints it by state,
 * and Reset makes it collectible again.
 */
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class TokenClass
    {
        public bool Selected;
        AnimatedTexture2D Sprite;
        public Body body;
        public Geom col;
        public bool Collected;
        public byte Id;
        Game1 Parent;

        public TokenClass(Vector2 pos, Game1 parent)
        {
            Parent = parent;
            Sprite = new AnimatedTexture2D(parent.Content.Load<Texture2D>(@"imgs\gui\token"), 17, 80.0f);
            // Collision response is turned off below, so the geometry reports contacts without
            // physically blocking anything, and ignoring gravity keeps gravity from moving the
            // body.
            body = BodyFactory.Instance.CreateRectangleBody(parent.physicsSimulator, 64.0f, 64.0f, 1.0f);
            col = GeomFactory.Instance.CreateRectangleGeom(parent.physicsSimulator, body, 64.0f, 64.0f, 0.0f);
            body.Position = pos;
            body.IgnoreGravity = true;
            col.CollisionResponseEnabled = false;
            Collected = false;
            col.OnCollision += new FarseerGames.FarseerPhysics.Collisions.CollisionEventHandler(OnCol);
            col.Tag = "token";
        }

        public void Reset()
        {
            Collected = false;
        }

        public void Draw(ref SpriteBatch sb, ref GameTime time, ref Vector2 offset)
        {
            // Selected takes priority over Collected; collected tokens stay visible in a dim,
            // translucent grey.
            if(Selected)
            {
                Sprite.Draw(time, sb, body.Position - offset, Color.Red, Vector2.One, 0.0f, SpriteEffects.None);
            }
            else if(!Collected)
            {
                    Sprite.Draw(time, sb, body.Position - offset, Color.White, Vector2.One, 0.0f, SpriteEffects.None);
            }
            else
            {
                Sprite.Draw(time, sb, body.Position - offset, new Color(50,50,50,100), Vector2.One, 0.0f, SpriteEffects.None);

            }
        }
        /// <summary>
        /// The handler does not check which geometry touched the token; it counts as collected only
        /// while the player is on the bike and the frame body is not static. The emitter and the
        /// sound fire only on the first collection, while Collected is set again on every contact
        /// that qualifies.
        /// </summary>
        public bool OnCol(Geom geom1, Geom geom2, ContactList contact)
        {

            if (!Parent.Player1._Off_Bike && !Parent.Player1.Frame_body.IsStatic)
            {
                if ((!Collected))
                {
                    Parent.Emitter_Get_Token.Trigger(body.Position);
                    Parent.Soundsystem.EffectSystem.TokenPickup.Play();
                }
                Collected = true;
            }
            return true;
        }
    }
}
