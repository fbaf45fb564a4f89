using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// A looping animation cut from a sprite sheet of equal frames laid side by side. Draw moves
    /// it on from the game time, so it must be drawn each frame to play. It is a class, so copies
    /// of a struct that holds it (PadLockAnitamionStru) share one animation.
    /// </summary>
    public class AnimatedTexture2D
    {
        Texture2D Sheet;
        int FrameCount;
        float FrameTime; //milliseconds each frame is shown
        float Timer = 0;
        int Frame = 0;
        TimeSpan LastTime = TimeSpan.MinValue; //the game time the animation was last moved on
        Rectangle Source;

        /// <summary>
        /// Set by the caller (the boost flames); the animation itself does not read it.
        /// </summary>
        public bool animate = false;

        public AnimatedTexture2D(Texture2D sheet, int framecount, float frametime)
        {
            Sheet = sheet;
            FrameCount = framecount;
            FrameTime = frametime;
            Source = new Rectangle(0, 0, sheet.Width / framecount, sheet.Height);
        }

        /// <summary>
        /// The frame on show, from 0 to the frame count less one. A one-shot user (the padlock)
        /// waits for the last frame and then drops the animation.
        /// </summary>
        public int getframe
        {
            get { return Frame; }
        }

        /// <summary>
        /// Moves on at most one frame per game update, so an animation drawn several times in one
        /// frame does not play faster and no frame is skipped.
        /// </summary>
        void Animate(GameTime t)
        {
            if (t.TotalGameTime == LastTime)
                return;
            LastTime = t.TotalGameTime;
            Timer += (float)t.ElapsedGameTime.TotalMilliseconds;
            if (Timer >= FrameTime)
            {
                Timer = 0;
                Frame = (Frame + 1) % FrameCount;
            }
        }

        /// <summary>
        /// Draws the current frame with its top-left corner at pos.
        /// </summary>
        public void Draw(GameTime t, SpriteBatch sb, Vector2 pos, Color c)
        {
            Animate(t);
            Source.X = Frame * Source.Width;
            sb.Draw(Sheet, pos, Source, c);
        }

        /// <summary>
        /// Draws the current frame centred on pos, scaled and turned about its centre.
        /// </summary>
        public void Draw(GameTime t, SpriteBatch sb, Vector2 pos, Color c, Vector2 scale, float rotation, SpriteEffects fx)
        {
            Animate(t);
            Source.X = Frame * Source.Width;
            sb.Draw(Sheet, pos, Source, c, rotation, new Vector2(Source.Width / 2, Source.Height / 2), scale, fx, 0);
        }

        /// <summary>
        /// Draws a given frame (the rider's lean) without moving the animation on.
        /// </summary>
        public void DrawFrame(byte frame, ref SpriteBatch sb, Vector2 pos, Color c, Vector2 origin, float rotation)
        {
            Rectangle source = Source;
            source.X = frame * Source.Width;
            sb.Draw(Sheet, pos, source, c, rotation, origin, 1f, SpriteEffects.None, 0);
        }
    }
}
