/*
 * Loads every level picture in the content folder's imgs/Levels directory, then each frame draws
 * them as a stack of tilted, framed snapshots through a black-and-white shader. DrawPic eases the
 * shared Scale toward 1.6 or 0.7 depending on ZoomIn. It draws from the last level down to the
 * current one, so the current picture ends up on top, and stores that picture's tilt in angle. It
 * reads medal, token and font state through the parent menu. The SpriteBatch passed in must
 * already be inside Begin, because DrawPic ends it and starts it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class LevelTextureCalss
    {
        public Texture2D Sprite;
        public string Name;

        /// <summary>
        /// Pairs a loaded texture with the level name that DrawPic matches against the menu's level
        /// names.
        /// </summary>
        public LevelTextureCalss(Texture2D Img, string Lvl)
        {
            Sprite = Img;
            Name = Lvl;
        }
    }

    public class LevelTextureHandlerClass
    {
        private Texture2D Black;
        private List<LevelTextureCalss> Levels = new List<LevelTextureCalss>();
        /// <summary>
        /// Zoom factor shared by every backing, picture, frame and title; DrawPic clamps it to the
        /// range 0.7 to 1.6.
        /// </summary>
        public float Scale = 1f;
        public bool ZoomIn;
        private Effect BlackAndWhiteShader;
        private Texture2D Holder;
        /// <summary>
        /// Tilts in radians, as SpriteBatch rotation expects. DrawPic walks down from index 14 and
        /// uses index 15 when nothing is drawn; DrawTopHolder uses index 13.
        /// </summary>
        private float[] Angs = { 0.05f, -0.04f, 0.02f, 0f, 0.1f, -0.07f, 0.05f, -0.04f, 0.12f, 0f, -0.08f, -0.1f, 0.04f, 0f, 0.02f, -0.03f, 0.04f, -0.04f};
        public float angle;
        MenuClass Parent;

        public LevelTextureHandlerClass(ContentManager Content , MenuClass parent)
        {
            Parent = parent;
            string[] LevelNames = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, Content.RootDirectory, "imgs", "Levels"));
            // Content root length plus one separator, so the substring below leaves a
            // content-relative asset path.
            int rootLength = Path.Combine(AppContext.BaseDirectory, Content.RootDirectory).Length + 1;
            for (int i = 0; i < LevelNames.Length; i++)
            {
                // Drops the root and the last four characters (the extension), leaving imgs,
                // separator, Levels, separator, file name, which is the form Content.Load takes.
                LevelNames[i] = LevelNames[i].Substring(rootLength, LevelNames[i].Length - rootLength - 4);
                // Skipping 12 characters removes the imgs and Levels folders with their
                // separators, so Name is the bare file name.
                Levels.Add(new LevelTextureCalss(Content.Load<Texture2D>(LevelNames[i]), LevelNames[i].Substring(12, LevelNames[i].Length - 12)));
            }
            
            BlackAndWhiteShader = Content.Load<Effect>("shaders\\blackandwhiteshader");
            Black = Content.Load<Texture2D>("imgs\\levels\\black");
            Holder = Content.Load<Texture2D>("imgs\\gui\\picholder");
        }

        /// <summary>
        /// Draws the level stack from the last level back to the current one, so the current
        /// picture is drawn last and sits on top. Each drawn picture uses the next tilt from Angs
        /// going downward, starting at index 14 and starting there again after index 0.
        /// </summary>
        public void DrawPic(ref SpriteBatch sb,  List<string> lvlNames ,  int currentlvl,  int numlvl, float dt)
        {
            // Scale moves by dt/100 per call, so dt 16 adds 0.16. It can pass a limit by one step,
            // for example 1.5 to 1.66, and is set back to the limit on the next call.
            if (ZoomIn)
            {
                if (Scale < 1.6f)
                {
                    Scale += dt / 100f;
                }
                else
                {
                    Scale = 1.6f;
                }
            }
            else
            {
                if (Scale > 0.7f)
                {
                    Scale -= dt / 100f;
                }
                else
                {
                    Scale = 0.7f;
                }
            }
            // Restarts the batch with the shader so that only the stack is drawn in black and
            // white. The End and plain Begin at the bottom return a default batch to the caller.
            sb.End();
            sb.Begin(SpriteSortMode.Deferred, null, null, null, null, BlackAndWhiteShader);
            BlackAndWhiteShader.CurrentTechnique.Passes[0].Apply();
            // count is the next Angs index, so the first picture drawn, the bottom one, gets
            // Angs[14].
            int count = 15;
            count--;
            for (int i = (numlvl - 1); i >= currentlvl; i--)
            {
                // Contains is a substring match, so one level name can match several textures;
                // each match draws its own frame and uses up the next tilt.
                foreach (LevelTextureCalss levelTexture in Levels)
                {
                    if (levelTexture.Name.Contains(lvlNames[i]))
                    {
                        // Picture opacity shrinks as the zoom grows: at Scale 0.7 opacity is 0.9, at
                        // 1.2 or more it is held at 0.4; the multiply then divide by 255 leaves
                        // the same fraction.
                        float opacity = (Scale - 1.6f) * -1f;
                        if(opacity > 1f){
                            opacity = 1f;
                        }

                        if(opacity < 0.4f)
                        {
                            opacity = 0.4f;
                        }
                        opacity *=255;
                        // After index 0 the tilts start again from 14, so a stack of more than
                        // fifteen pictures reuses them.
                        if (count < 0)
                        {
                            count = 14;
                        }
                        // Each snapshot is layered back to front: black backing, then the picture,
                        // then the holder frame, all at one position, tilt and Scale.
                        sb.Draw(Black, new Vector2(640f, 350f), null, Color.White, Angs[count], new Vector2(320f, 180f), Scale, SpriteEffects.None, 0f);
                        // This checks the current level, not i. While the current entry is one of
                        // these two group names, every frame in the stack is drawn empty.
                        if (lvlNames[currentlvl] != "normal levels" && lvlNames[currentlvl] != "crazy levels")
                        {
                            // The origin y is 40 less than the frame's, so at Scale 1 the picture
                            // sits 40 pixels lower inside the frame, before rotation.
                            sb.Draw(levelTexture.Sprite, new Vector2(640f, 350f), null, Color.White * (opacity / 255), Angs[count], new Vector2(320f, 140f), Scale, SpriteEffects.None, 0f);
                        }
                        sb.Draw(Holder, new Vector2(640f, 350f), null, Color.White, Angs[count], new Vector2(320f, 180f), Scale, SpriteEffects.None, 0f);
                       
                        count--;
                    }
                }
            }
            // If count is still 14, no level matched, so one blank backing is drawn at Angs[15];
            // count + 1 below then also gives 15.
            if (count == 14)
            {
                sb.Draw(Black, new Vector2(640f, 350f), null, Color.White, Angs[15], new Vector2(320f, 180f), Scale, SpriteEffects.None, 0f);
            }
            // The medal and padlock show only while zoomed out below 1, and they go to the
            // parent's guiBatch rather than sb.
            if (Scale < 1)
            {
                byte gotmedal = Parent.MedalHandler.GotMedal(Parent.ButtonHander.Button_Texts[Parent.ButtonHander.Current_Option]);
                // 4 is GotMedal's value for no medal; any other value indexes the medal textures.
                if (gotmedal != 4)
                {
                    // Angs[count + 1] is the tilt of the last, topmost picture drawn. The (180,
                    // 74) offset is rotated by it so the medal stays on the same corner of the
                    // tilted frame.
                    Parent.Parent.guiBatch.Draw(Parent.Parent.TexturePack.Medals[gotmedal], new Vector2(640f, 360f) + Vector2.Transform(new Vector2(180f, 74f), Matrix.CreateRotationZ(Angs[count + 1])), null, Color.White, Angs[count + 1], new Vector2(64f, 64f), 0.5f, SpriteEffects.None, 0f);
                }
                if (!Parent.TokensRequried.CanPlayLevel(Parent.ButtonHander.Button_Texts[currentlvl], Parent.TokenHandler.GetNumberOfCollectedTokens()))
                {
                    Parent.Parent.guiBatch.Draw(Parent.Parent.PadLockIcon, new Vector2(640f, 360f), null, Color.White, Angs[count + 1], new Vector2(48f, 64f), 1f, SpriteEffects.None, 0f);
                }
            }
            if (!Parent.showhalloffame)
            {
                // The title is drawn twice: in black shifted by (2, 2) as a shadow, then in
                // yellow. It rises as Scale grows; at 1.6 the base y is 350 - 0.9 * 130 = 233,
                // before the rotated (0, -100) offset is added.
                sb.DrawString(Parent.Parent.FontPack.DebugFontLarge, lvlNames[currentlvl], new Vector2(642f, 352f - ((Scale - 0.7f) * 130)) + Vector2.Transform(new Vector2(0f, -100f), Matrix.CreateRotationZ(Angs[count + 1])), Color.Black, Angs[count+1], Parent.Parent.FontPack.DebugFontLarge.MeasureString(lvlNames[currentlvl]) / 2, Scale, SpriteEffects.None, 0f);
                sb.DrawString(Parent.Parent.FontPack.DebugFontLarge, lvlNames[currentlvl], new Vector2(640f, 350f - ((Scale - 0.7f) * 130)) +Vector2.Transform(new Vector2(0f, -100f), Matrix.CreateRotationZ(Angs[count+1])), Color.Yellow, Angs[count + 1], Parent.Parent.FontPack.DebugFontLarge.MeasureString(lvlNames[currentlvl]) / 2, Scale, SpriteEffects.None, 0f);
            }
            // Exposes the top picture's tilt so other code can match it.
            angle = Angs[count+1];
            sb.End();
            sb.Begin();
        }

        /// <summary>
        /// Draws one extra holder frame at the stack position with tilt Angs[13] and the current
        /// Scale; needs an active batch.
        /// </summary>
        public void DrawTopHolder(ref SpriteBatch sb)
        {
            sb.Draw(Holder, new Vector2(640f, 350f), null, Color.White, Angs[13], new Vector2(320f, 180f), Scale, SpriteEffects.None, 0f);
        }

    }
}
