/*
 * Loads the single engine shader effect through the game's content manager at construction and
 * exposes it in one public field.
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
	public class ShaderSetClass
	{
		public Effect _Engine_Overload_Shader;
		
		public ShaderSetClass(Game1 game)
		{
			this._Engine_Overload_Shader = game.Content.Load<Effect>("Shaders\\engineshader");
		}
	}
}
