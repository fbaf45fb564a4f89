/*
 * Pairs an animated sprite with a screen position and an optional start delay in milliseconds, and
 * draws the sprite only once that delay has run out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
   public  struct PadLockAnitamionStru
    {
     public AnimatedTexture2D Sprite;
     public Vector2 Pos;
     public float Delay;

     public PadLockAnitamionStru(Texture2D sprite, Vector2 thepos)
     {
         Delay = 0;
         Sprite = new AnimatedTexture2D(sprite, 8, 100);
         Pos = thepos;
     }

     public PadLockAnitamionStru(Texture2D sprite, Vector2 thepos, float delay)
     {
         Sprite = new AnimatedTexture2D(sprite, 8, 100);
         Pos = thepos; 
         Delay = delay;
     }

        /// <summary>
        /// While Delay is positive, this subtracts the frame's elapsed milliseconds and draws
        /// nothing. Drawing begins on the call after Delay reaches zero. Because this is a struct,
        /// the countdown persists only when Draw is called on the stored instance, not on a copy.
        /// </summary>
        public void Draw(ref GameTime time, ref SpriteBatch sb)
        {
            if (Delay > 0)
                Delay -= (float)time.ElapsedGameTime.TotalMilliseconds;
            else
                Sprite.Draw(time, sb, Pos, Color.White);
        }

    }
}
