/*
 * Static helpers shared across the game: a keyboard-driven menu button, text formatting for times
 * and booleans, a frame rate counter, and full-screen fade and flash overlays. The counter, fade
 * and flash keep their state in static fields, so there is one of each for the whole program. A
 * fade or flash is started by a trigger call and then moves forward on each later call to DrawFade
 * or DrawFlash. CalFps likewise counts one frame per call, so all three measure time in calls.
 */
#region Using Statements
using System;
using Level_Saving_And_Loading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework.Input;
#endregion
namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class BelreRo
    {
        private static int frames = 0;
        private static float sec = 0f;
        private static string Fps = "";
        public static float FpsIntervel = 1000f;
        public static Texture2D FadeTexture;
        public static int FadeLevel = 0;
        private static int FadeDirection = 0;
        public static Color ColorFade = Color.Black;
        private static Color flashcol = Color.White;
        private static byte lenghtofflash = 0;

        /// <summary>
        /// A button is active when the id passed to Update or Draw equals its tab id; only then
        /// does Enter register, and only then is it drawn at full opacity.
        /// </summary>
        public class ButtonClass
        {
            public string _Text = "";
            private bool _Clicked = false;
            private byte _Tab_Id;
            private int _Width;
            private int _Height;
            private Game1 _Parent;
            private Texture2D _Button_Texture;
            private Vector2 _Pos;
            
            public ButtonClass(string text, byte id, Vector2 thepos, int wth, int hght, Texture2D tex, Game1 theparent)
            {
                _Text = text;
                _Tab_Id = id;
                _Width = wth;
                _Height = hght;
                _Button_Texture = tex;
                _Parent = theparent;
                _Pos = thepos;
            }

            public void Update(byte id)
            {
                if (_Tab_Id == id)
                {
                    // kb and lastkb hold this frame's and last frame's keyboard, so holding Enter
                    // down registers a single click, on the frame the key goes down.
                    if (_Parent.kb.IsKeyDown(Keys.Enter) && _Parent.lastkb.IsKeyUp(Keys.Enter))
                    {
                        _Clicked = true;
                    }
                }
            }

            public void Draw(ref SpriteBatch sb, byte id)
            {
                if (_Tab_Id == id)
                {
                    sb.Draw(_Button_Texture, _Pos, Color.White);
                    sb.DrawString(_Parent.FontPack.DebugFontExtraLarge, _Text, _Pos + new Vector2(40, 20), Color.White);
                }
                else
                {
                    // Inactive buttons are drawn with alpha 128, about half opacity.
                    sb.Draw(_Button_Texture, _Pos, new Color(255, 255, 255, 128));
                    sb.DrawString(_Parent.FontPack.DebugFontExtraLarge, _Text, _Pos + new Vector2(40, 20), new Color(255, 255, 255, 128));
                }
            }

            /// <summary>
            /// Reports a click once: the flag is cleared as it is read, so a second call returns
            /// false until Enter is pressed again.
            /// </summary>
            public bool Clicked()
            {
                if (_Clicked)
                {
                    _Clicked = false;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Formats as minutes:seconds:milliseconds; for example, 1 min 5 s 42 ms gives "1:05:042".
        /// TimeSpan.Minutes is only the 0 to 59 part of the span, so whole hours do not appear in
        /// the output.
        /// </summary>
        public static string Timespan_To_String(TimeSpan time)
        {
            string MillSecString = time.Milliseconds.ToString();
            // Pads one digit to three, "7" becomes "007"; the check below then sees length 3
            // and does nothing more.
            if (MillSecString.Length == 1) { MillSecString = "00" + MillSecString; }
            if (MillSecString.Length == 2) { MillSecString = "0" + MillSecString; }
            if (time.Seconds < 10)
            {
                return time.Minutes.ToString() + ":0" + time.Seconds.ToString() + ":" + MillSecString;
            }
            else
            {
                return time.Minutes.ToString() + ":" + time.Seconds.ToString() + ":" + MillSecString;
            }
        }

        /// <summary>
        /// Gives the same output as the overload above, taking the span by reference.
        /// </summary>
        public static string Timespan_To_String(ref TimeSpan time)
        {
            string MillSecString = time.Milliseconds.ToString();
            if (MillSecString.Length == 1) { MillSecString = "00" + MillSecString; }
            if (MillSecString.Length == 2) { MillSecString = "0" + MillSecString; }
            if (time.Seconds < 10)
            {
                return time.Minutes.ToString() + ":0" + time.Seconds.ToString() + ":" + MillSecString;
            }
            else
            {
                return time.Minutes.ToString() + ":" + time.Seconds.ToString() + ":" + MillSecString;
            }
        }

        public static string Bool_To_YesNo(bool input)
        {
            if (input)
            { return "Yes"; }
            return "No";
        }

        public static string Bool_To_YesNo(ref bool input)
        {
            if (input)
            { return "Yes"; }
            return "No";
        }

        /// <summary>
        /// Counts calls and adds up elapsed milliseconds; once more than FpsIntervel has passed,
        /// the rate is frames times 1000 / FpsIntervel, so an interval of 500 with 30 frames gives
        /// 60. The string stays empty until the first interval passes, and between updates the last
        /// value is returned.
        /// </summary>
        public static string CalFps(ref GameTime Time)
        {
            frames++;
            sec += (float)Time.ElapsedGameTime.TotalMilliseconds;
            if (sec > FpsIntervel)
            {
                // Subtracting instead of zeroing keeps the overshoot, so the next interval counts
                // from it.
                sec -= FpsIntervel;
                Fps = "Fps: " + (frames * (1000 / FpsIntervel));
                frames = 0;
            }
            return Fps;
        }

        public static void FadeToColor()
        {
            // The fade starts at 1 rather than 0 because DrawFade skips level 0.
            FadeLevel = 1;
            FadeDirection = 1;
        }

        public static void FadeToColor(Color col)
        {
            FadeLevel = 1;
            FadeDirection = 1;
            ColorFade = col;
        }

        public static void FadeFromColor()
        {
            // 254 lies inside the range DrawFade draws; from there it counts down by 4 to 2, then
            // clamps to 0.
            FadeLevel = 254;
            FadeDirection = -1;
        }

        /// <summary>
        /// Hides the overlay at once; FadeDirection is left as it was.
        /// </summary>
        public static void ClearFade()
        {
            FadeLevel = 0;
        }

        /// <summary>
        /// Steps the fade by 4 each call, so a full fade takes about 64 frames. Once the level
        /// reaches 255 and FadeDirection is 0, the overlay stays drawn until ClearFade or a new fade.
        /// </summary>
        public static void DrawFade(ref SpriteBatch sb, ref Rectangle view)
        {
            if (FadeLevel > 0 && FadeLevel <= 255)
            {
                // The overlay's opacity follows the fade level, from clear at 0 to full at 255.
                sb.Draw(FadeTexture, new Rectangle(0, 0, 1280, 800), ColorFade * (FadeLevel / 255f));
                FadeLevel = FadeLevel + (FadeDirection * 4);
                if (FadeLevel <= 0)
                {
                    FadeDirection = 0;
                    FadeLevel = 0;
                }
                if (FadeLevel >= 255)
                {
                    FadeLevel = 255;
                    FadeDirection = 0;
                }
            }
        }

        /// <summary>
        /// The flash lasts length calls of DrawFlash, and a new trigger replaces any flash still
        /// running.
        /// </summary>
        public static void TriggerFlash(byte length, Color col)
        {
            lenghtofflash = length;
            flashcol = col;
        }

        public static void DrawFlash(ref SpriteBatch sb, ref Rectangle view)
        {
            // The counter is decremented before drawing, so a length of 3 draws exactly three
            // frames.
            if (lenghtofflash > 0)
            {
                lenghtofflash--;
                sb.Draw(FadeTexture, new Rectangle(0, 0, 1280, 800), flashcol);
            }
        }

        public static void ClearFlash()
        {
            lenghtofflash = 0;
        }
    }
}
