/*
 * Draws and drives the pause menu, its control-scheme viewer and the level-complete screen, and
 * resets shared game state when a profile signs in or out. DrawGameMenu and DrawSubmitScreen only
 * draw into guiBatch. UpdateSubmitScreen reads this frame's and last frame's keyboard and pad
 * states to decide whether to continue or retry. Game-mode flags such as GameMode_LongJump pick
 * which score, medal check and personal-best test apply, and both the update and the draw methods
 * read them. BikeSetClasses and TurfStruc are plain data holders for bike tuning and placed tiles.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
namespace The_Gravity_Effect_2_The_Rise_Of_The
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
		/// <summary>
		/// Holds one bike's tuning values. It also holds the token count needed to unlock it and
		/// the texture index it draws with.
		/// </summary>
		public class BikeSetClasses
		{
			public float _Boost_Length = 0f;
			public float _Acceleration = 0f;
			public float _Boost_Power = 0f;
			public float _Top_Speed = 0f;

			public float _Handling = 0f;
			public float _Breaking = 0f;

			public float _Grip = 0f;
			public byte _TextureId;
			public byte _Tokens_Req = 0;
			/// <summary>
			/// Dis is not filled by the constructor, so it starts empty for each instance.
			/// </summary>
			public List<string> Dis = new List<string>();


			/// <summary>
			/// The arguments come in a different order from the fields: the token requirement and
			/// then the texture index come last, so callers must pass them in that order.
			/// </summary>
			public BikeSetClasses( float BoostAmount, float Acc, float boostpower, float topspeed, float hanling, float breaking, float Thegrip,
				byte TokesRequried ,byte tid)
			{
				_TextureId = tid;
				_Boost_Length = BoostAmount;
				_Acceleration = Acc;
				_Boost_Power = boostpower;
				_Tokens_Req = TokesRequried;
				_Top_Speed = topspeed;
				_Handling = hanling;
				_Breaking = breaking;
				_Grip = Thegrip;
			}

		}

		/// <summary>
		/// Placement of one tile: Pos and center are vectors, id selects the tile and rot is its
		/// rotation, and the constructor sets all four fields.
		/// </summary>
		public struct TurfStruc
		{
			public Vector2 Pos;
			public byte id;
			public float rot;
			public Vector2 center;
			public TurfStruc( Vector2 thepos, byte tileid, float therot, Vector2 thecen )
			{
				Pos = thepos;
				id = tileid;
				rot = therot;
				center = thecen;
			}

		}



		/// <summary>
		/// Draws the pause overlay using only guiBatch calls, so guiBatch must already be begun.
		/// time is read only for the elapsed milliseconds that drive the arrow flash.
		/// </summary>
		public void DrawGameMenu( ref GameTime time )
		{
			// The backdrop is tinted to 128 of 255 per channel, so the frozen game frame appears
			// dimmed behind the menu box.
			guiBatch.Draw( Post_Proccessing_Texture, Vector2.Zero, new Color( 128, 128, 128, 255 ) );
			guiBatch.Draw( TexturePack.Gui_In_game_Menu_Box, new Vector2( 370f, 100f ), Color.White );
			if( !ShowingControlePresets )
			{

				guiBatch.Draw( Post_Proccessing_Texture, Vector2.Zero, new Color( 128, 128, 128, 255 ) );
				guiBatch.Draw( TexturePack.Gui_In_game_Menu_Box, new Vector2( 370f, 100f ), Color.White );


				// Each heading is drawn twice: a black copy offset 2 pixels right and down, then
				// the coloured copy on top, which gives a drop shadow.
				guiBatch.DrawString( FontPack.DebugFontLarge, "Game Paused!", new Vector2( 502f, 202f ), Color.Black );
				guiBatch.DrawString( FontPack.DebugFontLarge, "Game Paused!", new Vector2( 500f, 200f ), Color.OrangeRed );

				// Labels are scaled to 0.8 and sit 12 pixels below their button icons at x 540 so
				// each pair lines up. The pairs are Resume with A, Retry with Y, Exit with X and
				// Controls with B.
				guiBatch.DrawString( FontPack.DebugFontLarge, "Resume", new Vector2( 642f, 302f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
				guiBatch.DrawString( FontPack.DebugFontLarge, "Retry", new Vector2( 642f, 372f ), Color.Black , 0f , Vector2.Zero , 0.8f , SpriteEffects.None , 0f );
				guiBatch.DrawString( FontPack.DebugFontLarge, "Exit", new Vector2( 642f, 442f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );

				guiBatch.Draw( buttonA, new Vector2( 540f, 290f ), Color.White );
				guiBatch.Draw( buttonY, new Vector2( 540f, 360f ), Color.White );
				guiBatch.Draw( buttonX, new Vector2( 540f, 430f ), Color.White );
				guiBatch.DrawString( FontPack.DebugFontLarge, "Controls", new Vector2( 642f, 512f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
				guiBatch.Draw( buttonB, new Vector2( 540f, 500f ), Color.White );
			}
			else
			{
				// FlashTimer counts milliseconds in a 512 ms cycle, and one subtraction of 511
				// wraps it; for example, 500 plus 20 gives 520, which wraps to 9.
				FlashTimer += ( int )time.ElapsedGameTime.TotalMilliseconds;
				if( FlashTimer > 511 )
				{
					FlashTimer -= 511;
				}


				// The arrows show only in the second half of the cycle and fade across it. Alpha
				// is 512 minus FlashTimer cast to byte, so 300 gives 212 and 511 gives 1, while
				// exactly 256 wraps to 0.
				if( FlashTimer > 255 )
				{

					// Presets run from 0 to 3, so the left arrow is hidden on the first preset and
					// the right arrow on the last.
					if( CurrentPlayerPreset > 0 )
					{

						guiBatch.DrawString( FontPack.DebugFontExtraLarge, "<", new Vector2( 480f, 390f ), new Color( 0, 0, 0, ( int )( byte )( 512 - FlashTimer ) ) );
						guiBatch.DrawString( FontPack.DebugFontExtraLarge, "<", new Vector2( 480f, 387f ), new Color( 255, 255, 255, ( int )( byte )( 512 - FlashTimer ) ) );
					}


					if( CurrentPlayerPreset < 3 )
					{

						guiBatch.DrawString( FontPack.DebugFontExtraLarge, ">", new Vector2( 800f, 390f ), new Color( 0, 0, 0, ( int )( byte )( 512 - FlashTimer ) ) );
						guiBatch.DrawString( FontPack.DebugFontExtraLarge, ">", new Vector2( 800f, 387f ), new Color( 255, 255, 255, ( int )( byte )( 512 - FlashTimer ) ) );
					}

				}
				// The title shows the preset one-based, so preset 0 reads as Control Scheme 1.
				guiBatch.DrawString( FontPack.DebugFontLarge, "Control Scheme " + ( CurrentPlayerPreset + 1 ).ToString(), new Vector2( 472f, 182f ), Color.Black );
				guiBatch.DrawString( FontPack.DebugFontLarge, "Control Scheme " + ( CurrentPlayerPreset + 1 ).ToString(), new Vector2( 470f, 180f ), Color.OrangeRed );

				guiBatch.DrawString( FontPack.DebugFontLarge, "confirm", new Vector2( 542f, 572f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
				guiBatch.DrawString( FontPack.DebugFontLarge, "confirm", new Vector2( 540f, 570f ), Color.OrangeRed, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );

				guiBatch.Draw( buttonA, new Vector2( 690f, 560f ), Color.White );

				// Presets 0 to 2 list the same four actions at the same heights (Accelerate,
				// Brake, Reverse, Boost), and only the button icons beside them change.
				if( CurrentPlayerPreset == 0 )
				{
					guiBatch.DrawString( FontPack.DebugFontLarge, "Accelerate", new Vector2( 642f, 252f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
					guiBatch.DrawString( FontPack.DebugFontLarge, "Brake", new Vector2( 642f, 332f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
					guiBatch.DrawString( FontPack.DebugFontLarge, "Reverse", new Vector2( 642f, 412f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
					guiBatch.DrawString( FontPack.DebugFontLarge, "Boost", new Vector2( 642f, 492f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );	
					guiBatch.Draw( buttonRT, new Vector2( 540f, 240f ), Color.White );
					guiBatch.Draw( buttonLT, new Vector2( 540f, 320f), Color.White );
					guiBatch.Draw( buttonB, new Vector2( 540f, 400f), Color.White );
					guiBatch.Draw( buttonX, new Vector2( 540f, 480f), Color.White );

				}
				else if( CurrentPlayerPreset == 1 )
				{
					guiBatch.DrawString( FontPack.DebugFontLarge, "Accelerate", new Vector2( 642f, 252f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
					guiBatch.DrawString( FontPack.DebugFontLarge, "Brake", new Vector2( 642f, 332f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
					guiBatch.DrawString( FontPack.DebugFontLarge, "Reverse", new Vector2( 642f, 412f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
					guiBatch.DrawString( FontPack.DebugFontLarge, "Boost", new Vector2( 642f, 492f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );	
					guiBatch.Draw( buttonRT, new Vector2( 540f, 240f ), Color.White );
					guiBatch.Draw( buttonB, new Vector2( 540f, 320f ), Color.White );
					guiBatch.Draw( buttonLT, new Vector2( 540f, 400f ), Color.White );
					guiBatch.Draw( buttonX, new Vector2( 540f, 480f ), Color.White );
				}
				else if( CurrentPlayerPreset == 2 )
				{
					guiBatch.DrawString( FontPack.DebugFontLarge, "Accelerate", new Vector2( 642f, 252f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
					guiBatch.DrawString( FontPack.DebugFontLarge, "Brake", new Vector2( 642f, 332f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
					guiBatch.DrawString( FontPack.DebugFontLarge, "Reverse", new Vector2( 642f, 412f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
					guiBatch.DrawString( FontPack.DebugFontLarge, "Boost", new Vector2( 642f, 492f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );	
					guiBatch.Draw( buttonA, new Vector2( 540f, 240f ), Color.White );
					guiBatch.Draw( buttonX, new Vector2( 540f, 320f ), Color.White );
					guiBatch.Draw( buttonB, new Vector2( 540f, 400f ), Color.White );
					guiBatch.Draw( buttonRT, new Vector2( 540f, 480f ), Color.White );

				}
				else
				{
					// Preset 3 uses its own vertical spacing and draws three icons, RT, LT and X,
					// beside the four labels.
					guiBatch.DrawString( FontPack.DebugFontLarge, "Accelerate", new Vector2( 642f, 282f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
					guiBatch.DrawString( FontPack.DebugFontLarge, "Brake", new Vector2( 642f, 362f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
					guiBatch.DrawString( FontPack.DebugFontLarge, "Reverse", new Vector2( 642f, 402f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );
					guiBatch.DrawString( FontPack.DebugFontLarge, "Boost", new Vector2( 642f, 462f ), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f );	
					guiBatch.Draw( buttonRT, new Vector2( 540f, 270f), Color.White );
					guiBatch.Draw( buttonLT, new Vector2( 540f, 350f ), Color.White );
					guiBatch.Draw( buttonX, new Vector2( 540f, 450f ), Color.White );
				}
				

			}

			
		}




		/// <summary>
		/// Fully resets session state for a signed-out profile. It discards the ghost personal
		/// best, rebuilds ProfileData and MenuClass from this game and clears the thread request
		/// flags. It also zeroes Player1's statistics and screen flags, including ShowenEndGame, so
		/// the all-tokens bonus can be granted again.
		/// </summary>
		public void OnSignOut()
		{
			GameMode = false;
            GhostLevelData.ClearPb();


			// New instances replace the old ones, so the fields now refer to objects built for the
			// new session.
			ProflieSaving = new ProfileData( this );
			Menus = new MenuClass( this );

			// OnSignIn clears the same eight request flags.
			_Thread_CreateCheckPoint = false;
			_Thread_CreateLevelStart = false;
			_Thread_LoadCheckPoint = false;
			_Thread_LoadLevelStart = false;
			_Thread_Phyiscs_Prossesing_Load = false;
			_Thread_Phyiscs_Prossesing_Save = false;
			_Thread_Physics_LoadMapRequest = false;
			_Thread_Physics_SaveMapRequest = false;

            BelreRo.ClearFade();
            BelreRo.ClearFlash();

			Player1._Crashes = 0;
			Player1._Engine_Blowups = 0;
			Player1._Time_Spent = 0f;
			Player1._Number_Of_Attemps = 0;
			Player1._RankingPoints = 0;
			Player1._BonesBroken = 0;
			InGameMenu = false;
			CompletedLevel = false;
			ShowingControlePresets = false;


			Update_Sumbit_Screen = false;

			Player1.ShowenEndGame = false;

			CurrentPlayerPreset = 0;
		}
		/// <summary>
		/// A lighter reset than OnSignOut: it leaves the menus, profile data and Player1's
		/// statistics untouched. It only clears GameMode, InGameMenu, CompletedLevel, the thread
		/// request flags and BelreRo's fade and flash, and resets the control preset.
		/// </summary>
		public void OnSignIn()
		{
			GameMode = false;
			InGameMenu = false;
			CompletedLevel = false;

			_Thread_CreateCheckPoint = false;
			_Thread_CreateLevelStart = false;
			_Thread_LoadCheckPoint = false;
			_Thread_LoadLevelStart = false;
			_Thread_Phyiscs_Prossesing_Load = false;
			_Thread_Phyiscs_Prossesing_Save = false;
			_Thread_Physics_LoadMapRequest = false;
			_Thread_Physics_SaveMapRequest = false;

            BelreRo.ClearFade();
            BelreRo.ClearFlash();


			CurrentPlayerPreset = 0;
		}

		/// <summary>
		/// Handles input on the level-complete screen. On every call, before any button is checked,
		/// it passes the timer in milliseconds to GhostLevelData.End and plays the bike engine at
		/// 0. A press counts only on its first frame: the key or button must be down now and up in
		/// the previous state, so holding A or Y fires once.
		/// </summary>
		public void UpdateSubmitScreen()
		{
			GhostLevelData.End( ( float )( Game_Time_Trial_Mode_Timer.TotalMilliseconds ) );

			Soundsystem.EffectSystem.PlayBikeEnign( 0f );
			if( ( ( kb.IsKeyDown( Keys.A ) & lastkb.IsKeyUp( Keys.A ) ) ||
				( ( Pad1.Buttons.A == ButtonState.Pressed & LastPad1.Buttons.A == ButtonState.Released ) ) ) )
			{
				// Continue: Menus.OnCompleteLevel runs while the mode flags are still set, and
				// then every mode flag and the submit-screen flag are turned off.
				Menus.OnCompleteLevel();

				GameMode_Wheely = false;
				GameMode_Spinner = false;
				GameMode_LongJump = false;
				GameMode_Flip = false;
				GameMode_Coin_Dash = false;
                GameMode_Ball = false;
				GameMode = false;


				Update_Sumbit_Screen = false;
				// Copying Pad1 into LastPad1 means the pad Y check below sees no new press in the
				// same frame, so pressing A and Y together on the pad does not also retry.
				LastPad1 = Pad1;

				// The all-tokens bonus is granted only once per profile state, guarded by
				// ShowenEndGame. Each multiplier compounds on the current stats. For example,
				// acceleration 10 becomes 10.5 and grip 2 becomes 2.2.
				if( ( !Player1.ShowenEndGame && Menus.TokenHandler.GetNumberOfCollectedTokens() == Menus.TokenHandler.GetNumberOfTokens() ) )
				{
					MessageBoxHander.NewMsg( "Congratulations", "You have collected all the", "tokens. All bikes will have", "added stats." );
					// The loop covers _BikeSet indices 0 to _Max_Bikes minus 1; boost power rises
					// by 2 percent, so 50 becomes 51.
					for( int i = 0; i < _Max_Bikes; i++ )
					{
						_BikeSet[ i ]._Acceleration *= 1.05f;
						_BikeSet[ i ]._Boost_Length *= 1.10f;
						_BikeSet[ i ]._Boost_Power *= 1.02f;
						_BikeSet[ i ]._Grip *= 1.10f;
					}
					Player1.ShowenEndGame = true;

				}
			}
			if( ( ( kb.IsKeyDown( Keys.Y ) & lastkb.IsKeyUp( Keys.Y ) ) ||
					( ( Pad1.Buttons.Y == ButtonState.Pressed & LastPad1.Buttons.Y == ButtonState.Released ) ) ) )
			{
				// Retry: the level's tokens are stored through SetTokens, then each non-null
				// token's Collected flag up to tokenpointer is copied into GameTokensColledted.
				Menus.TokenHandler.SetTokens( Menus.CurrentLevel, GameTokens );

				for( int i = 0; i < tokenpointer; i++ )
				{
					if( GameTokens[ i ] != null )
					{
						GameTokensColledted[ i ] = GameTokens[ i ].Collected;
					}
				}

				Update_Sumbit_Screen = false;
				for( int i = 0; i < tokenpointer; i++ )
				{
					if( GameTokens[ i ] != null )
					{
						GameTokensColledted[ i ] = GameTokens[ i ].Collected;
					}
				}

				// The first mode flag that is set decides what is recorded, checked in the order
				// long jump, wheelie, flip, spinner, coin dash; with none set, the run is a time
				// trial. Score modes use CheckGameMedals, the spinner uses CheckMedalsLongestTime
				// and the time trial uses CheckMedals.
				if( GameMode_LongJump == true )
				{
					// The distance is truncated to a whole number for AddSpeedRun but passed
					// uncast to the medal check, so 123.7 is stored as 123.
					Menus.AddSpeedRun( Menus.CurrentLevel, ( long ) GameMode_Distance );
					Menus.MedalHandler.CheckGameMedals( Menus.CurrentLevel, GameMode_Distance );
				}
				else if( GameMode_Wheely == true )
				{
					Menus.AddSpeedRun( Menus.CurrentLevel, ( long ) Player1.Score );
					Menus.MedalHandler.CheckGameMedals( Menus.CurrentLevel, Player1.Score );
				}
				else if( GameMode_Flip == true )
				{
					Menus.AddSpeedRun( Menus.CurrentLevel, ( long ) Player1.Flip_Counter );
					Menus.MedalHandler.CheckGameMedals( Menus.CurrentLevel, Player1.Flip_Counter );
				}
				else if( GameMode_Spinner == true )
				{
					// The spinner and time trial store the timer in ticks, while their medal
					// checks get milliseconds; one second is 10,000,000 ticks or 1000 ms.
					Menus.AddSpeedRun( Menus.CurrentLevel, Game_Time_Trial_Mode_Timer.Ticks );
					Menus.MedalHandler.CheckMedalsLongestTime( Menus.CurrentLevel, ( float ) Game_Time_Trial_Mode_Timer.TotalMilliseconds );
				}
				else if( GameMode_Coin_Dash == true )
				{
					Menus.AddSpeedRun( Menus.CurrentLevel, GameMode_Coins_Collected );
					Menus.MedalHandler.CheckGameMedals( Menus.CurrentLevel, GameMode_Coins_Collected );

				}
				else
				{
					Menus.AddSpeedRun( Menus.CurrentLevel, Game_Time_Trial_Mode_Timer.Ticks );
					Menus.MedalHandler.CheckMedals( Menus.CurrentLevel, ( float ) Game_Time_Trial_Mode_Timer.TotalMilliseconds );
				}

				// The counters are reset before LoadLevelStart(false) reloads the level start. The
				// mode flags stay set, so the retry runs in the same mode.
				GameMode_Coins_Collected = 0;
				GameMode_Distance = 0f;
				GameMode_LongJump_Count = 0;

				LoadLevelStart( false );
				Player1.Score = 0f;
			}
		}





		/// <summary>
		/// Draws the level-complete box: the run's result, a record line when the run qualifies,
		/// and the continue and retry prompts. The result line checks modes in the order coin dash,
		/// flip, long jump, wheelie, and any other mode, the spinner included, shows the timer.
		/// </summary>
		public void DrawSubmitScreen()
		{
			guiBatch.Draw( TexturePack.Gui_In_game_Menu_Box, new Vector2( 370f, 100f ), Color.White );

			guiBatch.DrawString( FontPack.DebugFontLarge, "Level Complete", new Vector2( 490, 180f ), Color.Black );
			if( GameMode_Coin_Dash == true )
			{
				guiBatch.DrawString( FontPack.DebugFontLarge, "Score: " + GameMode_Coins_Collected.ToString(), new Vector2( 532f, 262f ), Color.Black );
				guiBatch.DrawString( FontPack.DebugFontLarge, "Score: " + GameMode_Coins_Collected.ToString(), new Vector2( 530f, 260f ), Color.Orange );
			}
			else if( GameMode_Flip == true )
			{
				guiBatch.DrawString( FontPack.DebugFontLarge, "Flips: " + ( ( int ) Player1.Flip_Counter ).ToString(), new Vector2( 562f, 262f ), Color.Black );
				guiBatch.DrawString( FontPack.DebugFontLarge, "Flips: " + ( ( int ) Player1.Flip_Counter ).ToString(), new Vector2( 560f, 260f ), Color.Orange );
			}
			else if( GameMode_LongJump == true )
			{
				guiBatch.DrawString( FontPack.DebugFontLarge, "Distance: " + ( ( int ) GameMode_Distance ).ToString(), new Vector2( 482f, 262f ), Color.Black );
				guiBatch.DrawString( FontPack.DebugFontLarge, "Distance: " + ( ( int ) GameMode_Distance ).ToString(), new Vector2( 480f, 260f ), Color.Orange );
			}
			else if( GameMode_Wheely == true )
			{
				guiBatch.DrawString( FontPack.DebugFontLarge, "Score: " + ( ( int ) Player1.Score ).ToString(), new Vector2( 532f, 262f ), Color.Black );
				guiBatch.DrawString( FontPack.DebugFontLarge, "Score: " + ( ( int ) Player1.Score ).ToString(), new Vector2( 530f, 260f ), Color.Orange );
			}

			else
			{
				// In the timer branch, the warning turns red once the boost timer reaches 90
				// percent of its maximum; a maximum of 2000 gives a threshold of 1800, and a
				// maximum of 0 never warns. Red is used only to start both rumble motors, each
				// with arguments 1 and 100.
				Color boostWarningColour = Color.White;

				if( Player1._Max_Boosting_Time > 0 && Player1._Is_Boosting_Timer >= Player1._Max_Boosting_Time * 0.900f )
				{
					boostWarningColour = Color.Red;
				}

				if( boostWarningColour == Color.Red )
				{
                    ProfileOne.SetSRumble( 1f, 100f );
                    ProfileOne.SetLRumble( 1f, 100f );
				}
				guiBatch.Draw( TexturePack.Gui_Timer, new Vector2( 450f, 240f ), Color.White );


				guiBatch.DrawString( FontPack.DebugFontLarge, BelreRo.Timespan_To_String( Game_Time_Trial_Mode_Timer ), new Vector2( 552f, 262f ), Color.Black );
				guiBatch.DrawString( FontPack.DebugFontLarge, BelreRo.Timespan_To_String( Game_Time_Trial_Mode_Timer ), new Vector2( 550f, 260f ), Color.Orange );
			}

			// Score modes count a personal best only when the result is strictly greater than the
			// stored best, so a tie shows nothing. The spinner compares its time the same way,
			// because a longer time is better there.
			if( GameMode_LongJump == true )
			{
				if( GameMode_Distance > Menus.MedalHandler.GetPbGame( Menus.CurrentLevel ) )
				{
					guiBatch.DrawString( FontPack.DebugFontLarge, "New Personal Best", new Vector2( 453f, 353f ), Color.Black );
					guiBatch.DrawString( FontPack.DebugFontLarge, "New Personal Best", new Vector2( 450f, 350f ), Color.Orange );
				}
			}
			else if( GameMode_Wheely == true )
			{
				if( Player1.Score > Menus.MedalHandler.GetPbGame( Menus.CurrentLevel ) )
				{
					guiBatch.DrawString( FontPack.DebugFontLarge, "New Personal Best", new Vector2( 453f, 353f ), Color.Black );
					guiBatch.DrawString( FontPack.DebugFontLarge, "New Personal Best", new Vector2( 450f, 350f ), Color.Orange );
				}
			}
			else if( GameMode_Flip == true )
			{
				if( Player1.Flip_Counter > Menus.MedalHandler.GetPbGame( Menus.CurrentLevel ) )
				{
					guiBatch.DrawString( FontPack.DebugFontLarge, "New Personal Best", new Vector2( 453f, 353f ), Color.Black );
					guiBatch.DrawString( FontPack.DebugFontLarge, "New Personal Best", new Vector2( 450f, 350f ), Color.Orange );
				}
			}
			else if( GameMode_Coin_Dash == true )
			{
				if( GameMode_Coins_Collected > Menus.MedalHandler.GetPbGame( Menus.CurrentLevel ) )
				{
					guiBatch.DrawString( FontPack.DebugFontLarge, "New Personal Best", new Vector2( 453f, 353f ), Color.Black );
					guiBatch.DrawString( FontPack.DebugFontLarge, "New Personal Best", new Vector2( 450f, 350f ), Color.Orange );
				}
			}
			else if( GameMode_Spinner == true )
			{
				if( Game_Time_Trial_Mode_Timer > Menus.MedalHandler.GetPbTime( Menus.CurrentLevel ) )
				{
					guiBatch.DrawString( FontPack.DebugFontLarge, "New Personal Best", new Vector2( 453f, 353f ), Color.Black );
					guiBatch.DrawString( FontPack.DebugFontLarge, "New Personal Best", new Vector2( 450f, 350f ), Color.Orange );
				}
			}
			else
			{
				// The time trial checks the world record first, comparing Menus.BestTime with the
				// timer in ticks, so a record run shows only New World Record. Otherwise a time
				// equal to or below the stored best counts as a personal best.
				if( Menus.BestTime > Game_Time_Trial_Mode_Timer.Ticks )
				{
					guiBatch.DrawString( FontPack.DebugFontLarge, "New World Record", new Vector2( 453f, 353f ), Color.Black );
					guiBatch.DrawString( FontPack.DebugFontLarge, "New World Record", new Vector2( 450f, 350f ), Color.Orange );
				}
				else if( Game_Time_Trial_Mode_Timer <= Menus.MedalHandler.GetPbTime( Menus.CurrentLevel ) )
				{
					guiBatch.DrawString( FontPack.DebugFontLarge, "New Personal Best", new Vector2( 453f, 353f ), Color.Black );
					guiBatch.DrawString( FontPack.DebugFontLarge, "New Personal Best", new Vector2( 450f, 350f ), Color.Orange );
				}
			}

			// The gaps of spaces in the prompts leave room for the A and Y icons drawn at x 575 on
			// the same rows.
			guiBatch.DrawString( FontPack.DebugFontLarge, "Press       To Continue", new Vector2( 490f, 440f ), Color.Black , 0f , Vector2.Zero , 0.7f , SpriteEffects.None , 0f );
			guiBatch.DrawString( FontPack.DebugFontLarge, "Press       To Retry", new Vector2( 490f, 510f ), Color.Black, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0f );

			guiBatch.Draw( buttonA, new Vector2( 575f, 430f ), Color.White );
			guiBatch.Draw( buttonY, new Vector2( 575f, 500f ), Color.White );
		}

	}
}
