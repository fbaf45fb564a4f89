/*
 * Places trigger areas for shared particle effects and draws those areas with labels. A static
 * list of named ParticleEffects is loaded by Build_Effects. Each instance picks one of them by
 * Partical_Id and owns a 400x300 area. Check tells whether the effect should fire for a position:
 * always when it is not collision-bound, otherwise only the first time the position falls inside
 * the area. Draw shows the area relative to the camera, with more detail when it is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// Pairs a display name with a loaded effect. The name is the text Draw shows.
    /// </summary>
    public struct Game_Partical_Type
    {
        public string Name;
        public ParticleEffect Effect;
        public Game_Partical_Type(string nam, ParticleEffect effect)
        {
            Name = nam;
            Effect = effect;
        }
    }

    public class ParticalEffectClass
    {
        #region Feilds
        /// <summary>
        /// Shared by all instances and indexed by Partical_Id, so Build_Effects must have run and
        /// the id must be below the list's count. Each call to Build_Effects appends five more
        /// entries.
        /// </summary>
        public static List<Game_Partical_Type> Effects = new List<Game_Partical_Type>();
        public byte Partical_Id = new byte();
        public Rectangle Area;
        public bool On_Collision = new bool();
        public bool Activated = new bool();
        Texture2D Sprite;

        public bool Selected;
        #endregion

        #region get
        public Vector2 GetCenter
        {
            get
            {
                // Integer division is used: an area at (10,20) sized 400x300 gives (210,170), and
                // odd sizes round down.
                return new Vector2(Area.X + (Area.Width / 2), Area.Y + (Area.Height / 2));
            }
        }
        #endregion

        #region Over
        public static void Build_Effects(ContentManager Content)
        {
            Effects.Add(new Game_Partical_Type("Dust Clound",Content.Load<ParticleEffect>("particals\\hitgrounddust")) );
            Effects.Add(new Game_Partical_Type("Rock Dust", Content.Load<ParticleEffect>("particals\\Rockeffect")));
            Effects.Add(new Game_Partical_Type("Exsplotions", Content.Load<ParticleEffect>("particals\\exsplotion")));
            Effects.Add(new Game_Partical_Type("Fire", Content.Load<ParticleEffect>("particals\\CampFire")));
            Effects.Add(new Game_Partical_Type("Steam", Content.Load<ParticleEffect>("particals\\steam")));

            // Every effect in the list is initialised before its LoadContent is called with the
            // content manager.
            for (int i = 0; i < Effects.Count; i++)
            {
                Effects[i].Effect.Initialise();
                Effects[i].Effect.LoadContent(Content);
            }
        }
        #endregion 

        #region Constructor
        public ParticalEffectClass(Vector2 pos, ContentManager Content)
        {
            // pos becomes the top-left corner, truncated to ints. Content is not used.
            Area = new Rectangle((int)pos.X, (int)pos.Y, 400, 300);
        }
        #endregion

        #region check
        /// <summary>
        /// Returns true without touching Activated when On_Collision is false. Otherwise it returns
        /// true once, on the first call whose point lies inside Area, and false after that.
        /// </summary>
        public bool Check(Vector2 Pos)
        {
            if (On_Collision)
            {
                // The position is truncated to ints first. Rectangle.Contains includes the left
                // and top edges but not the right and bottom ones.
                if (Area.Contains(new Point((int)Pos.X, (int)Pos.Y)))
                {
                    if (!Activated)
                    {
                        Activated = true;
                        return true;
                    }
                    return false;
                }
                return false;
            }
            return true;
        }
        #endregion 

        #region Draw
        public void Draw(ref SpriteBatch sb, ref CameraClass cam, ref SpriteFont font)
        {
            if (Selected)
            {
                // Area is shifted by the camera position into screen space, and a red tint marks
                // the selection.
                sb.Draw(Sprite, new Rectangle(Area.X - (int)cam.pos.X, Area.Y - (int)cam.pos.Y, Area.Width, Area.Height), Color.Red);
                // Labels sit 50 and 100 pixels above the area, and Partical_Id must be a valid
                // index into Effects.
                sb.DrawString(font, "Effect: " + Effects[Partical_Id].Name, new Vector2(Area.X, Area.Y - 50) - cam.pos, Color.White);
                sb.DrawString(font, "On Colide: " + On_Collision.ToString(), new Vector2(Area.X, Area.Y - 100) - cam.pos, Color.White);
            }
            else
            {
                sb.Draw(Sprite, new Rectangle(Area.X-(int)cam.pos.X, Area.Y-(int)cam.pos.Y, Area.Width,Area.Height), Color.White);
                sb.DrawString(font, "Effect: " + Effects[Partical_Id].Name, new Vector2(Area.X, Area.Y - 50) - cam.pos, Color.White);
            }
        }
        #endregion
    }
}
