/*
 * Holds one light's data: its position, its brightness, whether it is a point light, an angle and
 * an editor selection flag; the level snapshot reads IsPointLight, Pos and Brightness from it.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Input;
#endregion
namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class LightClass
    {
        public Vector2 Pos;
        private Game1 Parent;
        public bool IsPointLight = true;
        public bool Selected = false;
        public float Angle = 0;
        public float Brightness = 1;

        public LightClass(Game1 theparent, Vector2 pos,float thebrightness)
        {
            Parent = theparent;
            Pos = pos;
            Brightness = thebrightness;
        }
    }
}
