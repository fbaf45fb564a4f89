/*
 * Loads the game's textures and sprite sheets through the parent's ContentManager once, in the
 * constructor. It keeps them in public fields and numbered arrays that other code indexes
 * directly. The four GameLayers textures are the swappable part: LoadBackdropSet reloads them from
 * the folder named by GameSets[TheSet] and records the chosen set on the parent. The constructor
 * ends by loading set 2. Field initialisers run before the constructor body, so GameLayers and
 * GameSets already exist when that call is made, even though they are declared after the method.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
namespace The_Gravity_Effect_2_The_Rise_Of_The
{
	public class TextureList
	{
		// Game Textures
		private const int MaxTextures = 4;
		
		public Texture2D[] LevelTextures;
		
		public Texture2D TokenTexture;
		
		
		/// <summary>
		/// TheSet indexes GameSets, so only 0 to 3 work; a larger value throws before any texture
		/// or the parent's Level_Editor_Texture_Set changes, and each set folder must hold
		/// Layers\Layer 1 to 3 and Layers\Sky, which go to GameLayers 0 to 2 and 3.
		/// </summary>
		public void LoadBackdropSet(byte TheSet,ContentManager content,Game1 parent)
		{
			this.GameLayers[0] = content.Load<Texture2D>("imgs\\backdrops\\" + this.GameSets[TheSet] + "\\Layers\\Layer 1") ;
			this.GameLayers[1] = content.Load<Texture2D>("imgs\\backdrops\\" + this.GameSets[TheSet] + "\\Layers\\Layer 2") ;
			this.GameLayers[2] = content.Load<Texture2D>("imgs\\backdrops\\" + this.GameSets[TheSet] + "\\Layers\\Layer 3") ;
			this.GameLayers[3] = content.Load<Texture2D>("imgs\\backdrops\\" + this.GameSets[TheSet] + "\\Layers\\Sky") ;
			// Recorded only after all four loads succeed; ContentManager caches by asset name, so
			// reloading a set that is already loaded returns the same textures.
			parent.Level_Editor_Texture_Set = TheSet;
		}
		
		private const int MaxBackdropTextures = 44;
		// textures
		public Texture2D[] BackDropTextures = new Texture2D[MaxBackdropTextures];
		public Texture2D[] Tiles_Platforms = new Texture2D[4];
		public Texture2D[] Medals = new Texture2D[3];
		public Texture2D Night_Sky;
		public Texture2D[] GameLayers = new Texture2D[4];
		
		/// <summary>
		/// By asset name, 0 is plain turf, 1 snow and 2 sand.
		/// </summary>
		public Texture2D[] TurfTexture = new Texture2D[3];
		
		/// <summary>
		/// Folder names under imgs\backdrops; their order fixes the set numbers used by
		/// LoadBackdropSet and stored in Level_Editor_Texture_Set.
		/// </summary>
		private string[] GameSets = {"Grass","Dirt","Cave","Ice"};
		
		// animations
		public AnimatedTexture2D Game_Token;
		public Texture2D Texture_Rider;
		public Texture2D Texture_Level_Editor_Arrow;
		public AnimatedTexture2D Game_Flag_Animations;
		public AnimatedTexture2D Player_Lean_Back_Animation;
		
		public Texture2D TutorialAccelerate;
		public Texture2D TutorialBreak;
		public Texture2D TutorialFlipLeft;
		public Texture2D TutorialFlipRight;
		public Texture2D TutorialReset;
		public Texture2D TutorialReverse;
		public Texture2D TutorialBoost;
		public Texture2D TutorialBoostTwo;
		public Texture2D TutorialGhost;
		
		public AnimatedTexture2D LavaSprite;

		//Gui
		public Texture2D Gui_Timer;
		public Texture2D Gui_Logo;
		public Texture2D Gui_In_game_Menu_Box;
		public Texture2D Gui_Coin_Texture;
		
		
		
		
		
		public TextureList(Game1 parent)
		{
			//Gui
			Gui_Coin_Texture = parent.Content.Load<Texture2D>("imgs\\gui\\coin");
			Gui_In_game_Menu_Box  =  parent.Content.Load<Texture2D>("imgs\\gui\\ingamemenubox");
			Gui_Logo = parent.Content.Load<Texture2D>("imgs\\gui\\OSR logo");
			Gui_Timer = parent.Content.Load<Texture2D>("imgs\\gui\\timer");
			
			LavaSprite = new AnimatedTexture2D(parent.Content.Load<Texture2D>("imgs\\backdrops\\lava spritesheet"),6,70.0f);
			
			//Turf
			TurfTexture[0] = parent.Content.Load<Texture2D>("imgs\\platforms\\Turf");
			TurfTexture[1] = parent.Content.Load<Texture2D>("imgs\\platforms\\Turf Snow");
			TurfTexture[2] = parent.Content.Load<Texture2D>("imgs\\platforms\\Turf Sand");
			
			//Tutorials
			TutorialAccelerate = parent.Content.Load<Texture2D>("imgs\\gui\\accelerate");
			TutorialBreak = parent.Content.Load<Texture2D>("imgs\\gui\\break");
			TutorialFlipLeft = parent.Content.Load<Texture2D>("imgs\\gui\\flipleft");
			TutorialFlipRight = parent.Content.Load<Texture2D>("imgs\\gui\\flipright");
			TutorialReset = parent.Content.Load<Texture2D>("imgs\\gui\\reset");
			TutorialReverse = parent.Content.Load<Texture2D>("imgs\\gui\\reverse");
			TutorialBoost = parent.Content.Load<Texture2D>("imgs\\gui\\boostone");
			TutorialBoostTwo = parent.Content.Load<Texture2D>("imgs\\gui\\boosttwo");
			TutorialGhost = parent.Content.Load<Texture2D>("imgs\\gui\\ghost");

			// By asset name, gold is at 0, silver at 1 and bronze at 2.
			Medals[0] = parent.Content.Load<Texture2D>("imgs\\gui\\goldmedal");
			Medals[1] = parent.Content.Load<Texture2D>("imgs\\gui\\silvermedal");
			Medals[2] = parent.Content.Load<Texture2D>("imgs\\gui\\bronzemedal");

			Player_Lean_Back_Animation =  new AnimatedTexture2D(parent.Content.Load<Texture2D>("imgs\\bikes\\person\\playerleanbackanini"),12,100.0f);
			
			Game_Flag_Animations =  new AnimatedTexture2D(parent.Content.Load<Texture2D>("imgs\\backdrops\\Finish Flag"),6,100.0f);
			
			Texture_Rider =  parent.Content.Load<Texture2D>("imgs\\bikes\\person\\player");
			
			Game_Token = new AnimatedTexture2D(parent.Content.Load<Texture2D>("imgs\\gui\\token"),17,80.0f);
			
			Night_Sky = parent.Content.Load<Texture2D>("imgs\\gui\\nightsky");
//Backdrops;
			
			
			this.Tiles_Platforms[0] = parent.Content.Load<Texture2D>("imgs\\platforms\\newtiles");
			this.Tiles_Platforms[1] = parent.Content.Load<Texture2D>("imgs\\platforms\\tiles1");
			this.Tiles_Platforms[2] = parent.Content.Load<Texture2D>("imgs\\platforms\\tiles2");
			this.Tiles_Platforms[3] = parent.Content.Load<Texture2D>("imgs\\platforms\\tiles3");
			
			
			this.BackDropTextures[0] = parent.Content.Load<Texture2D>("imgs\\backdrops\\finishsprite");
			this.BackDropTextures[1] = parent.Content.Load<Texture2D>("imgs\\backdrops\\Clouds\\Cloud 1");
			this.BackDropTextures[2] = parent.Content.Load<Texture2D>("imgs\\backdrops\\Clouds\\Cloud 2");
			this.BackDropTextures[3] = parent.Content.Load<Texture2D>("imgs\\backdrops\\Clouds\\Cloud 3");
			this.BackDropTextures[4] = parent.Content.Load<Texture2D>("imgs\\backdrops\\tree");
			this.BackDropTextures[5] = parent.Content.Load<Texture2D>("imgs\\backdrops\\left tree");
			this.BackDropTextures[6] = parent.Content.Load<Texture2D>("imgs\\backdrops\\right tree");
			this.BackDropTextures[7] = parent.Content.Load<Texture2D>("imgs\\backdrops\\cactus 1");
			this.BackDropTextures[8] = parent.Content.Load<Texture2D>("imgs\\backdrops\\cactus 2");
			this.BackDropTextures[9] = parent.Content.Load<Texture2D>("imgs\\backdrops\\Lava");
			this.BackDropTextures[10] = parent.Content.Load<Texture2D>("imgs\\backdrops\\underlava");
			this.BackDropTextures[11] = parent.Content.Load<Texture2D>("imgs\\backdrops\\ice tree");
			
			// Signs run up, down, left, right; the snow versions at 16 to 19 are the plain index
			// plus 4 and the flip versions at 24 to 27 are plus 12, so sign left sits at 14, 18
			// and 26.
			this.BackDropTextures[12] = parent.Content.Load<Texture2D>("imgs\\backdrops\\SIGN UP");
			this.BackDropTextures[13] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sign down");
			this.BackDropTextures[14] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sign left");
			this.BackDropTextures[15] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sign right");
			
			this.BackDropTextures[16] = parent.Content.Load<Texture2D>("imgs\\backdrops\\SIGN UP Snow");
			this.BackDropTextures[17] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sign down Snow");
			this.BackDropTextures[18] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sign left Snow");
			this.BackDropTextures[19] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sign right Snow");
			
			// Danger and slow alternate: 20 and 21 are plain, 22 and 23 snow.
			this.BackDropTextures[20] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sign danger");
			this.BackDropTextures[21] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sign slow");
			this.BackDropTextures[22] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sign danger snow");
			this.BackDropTextures[23] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sign slow snow");
			
			
			//flip

			this.BackDropTextures[24] = parent.Content.Load<Texture2D>("imgs\\backdrops\\SIGN UP flip");
			this.BackDropTextures[25] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sign down flip");
			this.BackDropTextures[26] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sign left flip");
			this.BackDropTextures[27] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sign right flip");
			
			
			//cave sets
			
			//cloud
			 this.BackDropTextures[28] = parent.Content.Load<Texture2D>("imgs\\backdrops\\cave\\clouds\\cloud 1");
			this.BackDropTextures[29] = parent.Content.Load<Texture2D>("imgs\\backdrops\\cave\\clouds\\cloud 2");
			this.BackDropTextures[30] = parent.Content.Load<Texture2D>("imgs\\backdrops\\cave\\clouds\\cloud 3");
			
			//Dirt
			this.BackDropTextures[31] = parent.Content.Load<Texture2D>("imgs\\backdrops\\dirt\\clouds\\cloud 1");
			this.BackDropTextures[32] = parent.Content.Load<Texture2D>("imgs\\backdrops\\dirt\\clouds\\cloud 2");
			this.BackDropTextures[33] = parent.Content.Load<Texture2D>("imgs\\backdrops\\dirt\\clouds\\cloud 3");
			
			
			// Loads set 2 so that GameLayers is filled and Level_Editor_Texture_Set is set before
			// the object is first used.
			this.LoadBackdropSet(2,parent.Content,parent);
			
		}
		
	}
	
	
	
	
	
}
