//Core System
using System;
//Graphics
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
//Farwell Physics Library 
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Controllers;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
//Mercury
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;
//Net
using System.Net.Sockets;
//Xml
using System.Xml.Serialization;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
		//Draws out the textures
		protected override void Draw(GameTime gameTime)
		{
			//checks for background updates
			if (LoadingContent)
			{
				// While content loads, only the splash image and a percentage are drawn; the game
				// and menu drawing below are skipped entirely.
				guiBatch.Begin();
				guiBatch.Draw(SplashScreen, Vector2.Zero, Color.White);
				// The text is drawn twice, first in black 2 pixels down and right, then in white
				// at the real spot, so the black copy shows as a drop shadow; the HUD below uses
				// the same pattern.
				guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Loading: " + LoadingPer + "%", new Vector2(427, 302), Color.Black);
				guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Loading: " + LoadingPer + "%", new Vector2(425, 300), Color.White);
				guiBatch.End();
			}
			else
			{
				// Rendering goes to the back buffer here, since the polygon step further down
				// binds a render target and must not leave it bound for the next frame.
				GraphicsDevice.SetRenderTarget(null);
				if (!_Thread_Phyiscs_Prossesing_Load)
				{
					if ((PrintScreenMode) || (GameMode))
					{
						GraphicsDevice.Clear(Color.CornflowerBlue);
					}
					else
					{
						GraphicsDevice.Clear(Color.CornflowerBlue);
					}
				}
				// This branch draws the running game; when a level is loading or saving on the
				// physics thread, the else branch shows a loading screen instead.
				if (!_Thread_Phyiscs_Prossesing_Load)
				{

					guiBatch.Begin();
					BelreRo.DrawFade(ref guiBatch, ref ViewPort);
					BelreRo.DrawFlash(ref guiBatch, ref ViewPort);
					// The view matrix is built about the viewport centre: shift the centre to the
					// origin, rotate, shift back, then scale by Zoom. With a 1280x720 viewport and
					// Zoom 2, the centre (640,360) goes to (0,0), stays put under rotation,
					// returns to (640,360) and is scaled to (1280,720). Width / 2 is integer
					// division, so odd sizes lose half a pixel.
					ScalingMatrix = Matrix.CreateTranslation(new Vector3(-ViewPort.Width / 2, -ViewPort.Height / 2, 0f));
					if (GameMode)
					{
						// Rotating by the negative camera rotation turns the world the opposite
						// way, so the camera's own tilt cancels out on screen.
						ScalingMatrix *= Matrix.CreateRotationZ(-camera.Rotation);
					}
					else
					{
						ScalingMatrix *= Matrix.CreateRotationZ(0f);
					}
					ScalingMatrix *= Matrix.CreateTranslation(new Vector3(ViewPort.Width / 2, ViewPort.Height / 2, 0f)) * Matrix.CreateScale(new Vector3(Zoom, Zoom, 1f)); ;
					gameBatch.Begin();

					OutputHandler.Draw(ref guiBatch, ref gameTime);

					// GameDraw runs only when no level is loading or saving on the physics thread,
					// so it never reads level data while that thread is changing it.
					if (GameMode && !_Thread_Phyiscs_Prossesing_Load && !_Thread_Phyiscs_Prossesing_Save)
					{
						if (!CompletedLevel)
						{
                            
							GameDraw(ref gameTime);
							if (Update_Sumbit_Screen)
							{
								DrawSubmitScreen();
							}
						}
						else
						{
							// A completed level replaces the game view with the completion screen,
							// so GameDraw and the submit screen are not drawn on that frame.
							DrawCompleateLevel();
						}
					}
					gameBatch.End();

					guiBatch.End();

					SpriteBatchRender.RenderEmitter(ForceEmitter, ref MovementMatrix);
				}
				else if (!Menus.SelectingBike)
				{
					// The matrix is rebuilt here the same way as above, so it still follows the
					// camera and zoom while the loading text is shown.
					GraphicsDevice.Clear(Color.Black);
					ScalingMatrix = Matrix.CreateTranslation(new Vector3(-ViewPort.Width / 2, -ViewPort.Height / 2, 0f));
					if (GameMode)
					{
						ScalingMatrix *= Matrix.CreateRotationZ(-camera.Rotation);
					}
					else
					{
						ScalingMatrix *= Matrix.CreateRotationZ(0f);
					}
					ScalingMatrix *= Matrix.CreateTranslation(new Vector3(ViewPort.Width / 2, ViewPort.Height / 2, 0f)) * Matrix.CreateScale(new Vector3(Zoom, Zoom, 1f)); ;
					gameBatch.Begin();
						// The cast truncates, so 99.9 percent shows as 99 until the saver reports
						// a full 100.
						int per = (int) LevelSavingLoading.PercentCompleate;
						gameBatch.DrawString(FontPack.DebugFont, "For Hints and Tips Check Out www.gamehints.example" , new Vector2(260, 200), Color.White);
						gameBatch.DrawString(FontPack.DebugFontLarge, "Loading " + per.ToString() + "%", new Vector2(480, 450), Color.White);

					gameBatch.End();
				}
				// These two emitters are rendered on both the game path and the loading path,
				// after the sprite batches have ended.
				SpriteBatchRender.RenderEmitter(CheckPointEmitter, ref MovementMatrix);
				SpriteBatchRender.RenderEmitter(Emitter_Get_Token, ref MovementMatrix);

				// Releasing G clears the flag, so the next press of G can run polygon generation
				// again.
				if ((kb.IsKeyUp(Keys.G)))
				{
					Level_Editor_Generate_Poligons = false;
				}

				// The flag limits generation to once per press of G; without it, every frame G is
				// held would redraw the tiles and read the pixels again.
				if (Level_Editor_Platform_Selected && !Level_Editor_Generate_Poligons && (kb.IsKeyDown(Keys.G)))
				{
					// The selected platform is drawn alone onto a transparent target, so any pixel
					// that is not transparent belongs to the platform's outline.
					GraphicsDevice.SetRenderTarget(Post_Proccessing_Render_Target);
					GraphicsDevice.Clear(Color.Transparent);

					gameBatch.Begin();
					if (GameObjects[Level_Editor_Curren_Platform_Selected] != null && GameObjects[Level_Editor_Curren_Platform_Selected].Selected)
					{
						byte x, y;
						{
							for (x = 0; x < GameObjects[Level_Editor_Curren_Platform_Selected]._Tiles_X; x++)
							{

								for (y = 0; y < GameObjects[Level_Editor_Curren_Platform_Selected]._Tiles_Y; y++)
								{
									// Each 64-pixel tile is placed on a grid from the point
									// (640,360). The source rectangle picks the column from Tiles
									// and the row from Tiles_Layer in the sheet chosen by
									// Tiles_Set; for example, Tiles 2 and Layer 1 read the square
									// at (128,64). The body's rotation and centre are applied, so
									// the traced shape matches the platform's current pose.
									gameBatch.Draw(TexturePack.Tiles_Platforms[GameObjects[Level_Editor_Curren_Platform_Selected].Tiles_Set[x, y]] ,new Vector2(640f, 360f)+ new Vector2(64*x,64*y), new Rectangle?(new Rectangle(GameObjects[Level_Editor_Curren_Platform_Selected].Tiles[x,y] * 64, GameObjects[Level_Editor_Curren_Platform_Selected].Tiles_Layer[x,y] * 64, 64, 64)), Color.White, GameObjects[Level_Editor_Curren_Platform_Selected].body.Rotation, GameObjects[Level_Editor_Curren_Platform_Selected].center, 1f, SpriteEffects.None, 0f);
								}
							}
							}
					}
					gameBatch.End();
					Level_Editor_Generate_Poligons = true;
					// The target must be unbound before its pixels are read back with GetData.
					GraphicsDevice.SetRenderTarget(null);
					Post_Proccessing_Texture = Post_Proccessing_Render_Target;

					uint[] imgData = new uint[Post_Proccessing_Texture.Width * Post_Proccessing_Texture.Height];
					Post_Proccessing_Texture.GetData(imgData);
					// Farseer traces the outline of the non-transparent pixels into vertices.
					Vertices Verts = Vertices.CreatePolygon(imgData, Post_Proccessing_Texture.Width, Post_Proccessing_Texture.Height);
					// A polygon needs at least three vertices, so a null or degenerate result
					// leaves the platform's shape unchanged.
					if (Verts != null && Verts.Count >= 3)
					{
						GameObjects[Level_Editor_Curren_Platform_Selected].ChangeVerts(Verts);
					}
				}

				if (GameMode)
				{

					// This batch holds the in-game HUD: the tutorial prompt, the counters, the
					// off-bike choices and the stats.
					guiBatch.Begin();
					if (_Showing_Tutorial && !_Thread_Phyiscs_Prossesing_Load)
					{

						// Each tutorial number picks its image. Numbers without a case, such as 7,
						// draw no image, but the button prompt below still blinks.
						if (_Showing_Tutorial_Number == 1)
						{
							guiBatch.Draw(TexturePack.TutorialAccelerate, new Vector2(390, 100), Color.White);
						}
						else if (_Showing_Tutorial_Number == 2)
						{
							guiBatch.Draw(TexturePack.TutorialBreak, new Vector2(390, 100), Color.White);
						}
						else if (_Showing_Tutorial_Number == 3)
						{
							guiBatch.Draw(TexturePack.TutorialFlipLeft, new Vector2(390, 100), Color.White);
						}
						else if (_Showing_Tutorial_Number == 4)
						{
							guiBatch.Draw(TexturePack.TutorialFlipRight, new Vector2(390, 100), Color.White);
						}
						else if (_Showing_Tutorial_Number == 6)
						{
							guiBatch.Draw(TexturePack.TutorialReset, new Vector2(390, 100), Color.White);
						}
						else if (_Showing_Tutorial_Number == 5)
						{
							guiBatch.Draw(TexturePack.TutorialReverse, new Vector2(390, 100), Color.White);
						}
						else if (_Showing_Tutorial_Number == 8)
						{
							guiBatch.Draw(TexturePack.TutorialBoost, new Vector2(390, 100), Color.White);
						}
						else if (_Showing_Tutorial_Number == 9)
						{
							guiBatch.Draw(TexturePack.TutorialBoostTwo, new Vector2(390, 100), Color.White);
						}
						else if (_Showing_Tutorial_Number == 10)
						{
							guiBatch.Draw(TexturePack.TutorialGhost, new Vector2(390, 100), Color.White);
						}
						// The timer advances once per Draw call. At values 1 to 30 the A button is
						// hidden; from 31 it shows, and on the frame it passes 60 it resets to 0.
						// So the button is shown for 31 calls and hidden for 30 in each cycle.
						_Tutorial_Timer++;
						if (_Tutorial_Timer > 30)
						{
							if (_Tutorial_Timer > 60)
							{
								_Tutorial_Timer = 0;
							}
							guiBatch.Draw(buttonA, new Vector2(600, 510), Color.White);
						}
					}
					// The counts are reset before they are rebuilt from GameTokens, or they would
					// grow every frame. Only slots below tokenpointer are checked, and null slots
					// are skipped.
					_totaltokens = 0;
					_tokensgot = 0;
					for (int i = 0; i < tokenpointer; i++)
					{
						if (GameTokens[i] != null)
						{
							_totaltokens++;
							if (GameTokens[i].Collected)
							{
								_tokensgot++;
							}
						}

					}
					if (!InGameMenu && !_Thread_Phyiscs_Prossesing_Load)
					{
						// In time-trial mode the HUD depends on the sub-mode: the wheely and
						// coin-dash countdown, the flip countdown, the long-jump distance, or the
						// standard token, timer and lap display.
						if (Game_In_Time_Trial_Mode)
						{
							if (GameMode_Wheely || GameMode_Coin_Dash)
							{
								// Wheely and coin dash share a 30-second limit. When it runs out,
								// wheely ends play with a message box, while coin dash raises the
								// submit screen, which the later batch then draws.
								if (Game_Time_Trial_Mode_Timer.TotalSeconds > 30)
								{
									if (GameMode_Wheely)
									{

										MessageBoxHander.NewMsg("Out Of Time!", "Unfortunately you ran", "out of time");
										GameMode = false;
										GameMode_Wheely = false;

									}
									if (GameMode_Coin_Dash)
									{
										Update_Sumbit_Screen = true;
									}
								}
								else
								{
									guiBatch.Draw(TexturePack.Gui_Timer, new Vector2(80, 75), Color.White);
									// In the last 5 seconds the countdown turns red. A tick sound
									// plays each time the elapsed milliseconds add up past 500,
									// about twice a second.
									if (Game_Time_Trial_Mode_Timer.TotalSeconds > 25)
									{
										timesincetick += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

										if (timesincetick > 500)
										{
											timesincetick = 0;
											Soundsystem.EffectSystem.TickSound.Play();
										}

										// The remaining time is 30 seconds minus the elapsed
										// timer; at 27.2 seconds elapsed, 2.8 seconds is
										// formatted.
										guiBatch.DrawString(FontPack.DebugFontLarge, BelreRo.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(152, 102), Color.Black);
										guiBatch.DrawString(FontPack.DebugFontLarge, BelreRo.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(150, 100), Color.Red);
									}
									else
									{
										guiBatch.DrawString(FontPack.DebugFontLarge, BelreRo.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(152, 102), Color.Black);
										guiBatch.DrawString(FontPack.DebugFontLarge, BelreRo.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(150, 100), Color.White);
									}
									if (GameMode_Wheely)
									{
										guiBatch.DrawString(FontPack.DebugFontLarge, "Score: " + ((int)Player1.Score).ToString(), new Vector2(902, 102), Color.Black);
										guiBatch.DrawString(FontPack.DebugFontLarge, "Score: " + ((int)Player1.Score).ToString(), new Vector2(900, 100), Color.White);
									}
									else
									{
										guiBatch.DrawString(FontPack.DebugFontLarge, "Score: " + GameMode_Coins_Collected.ToString(), new Vector2(902, 102), Color.Black);
										guiBatch.DrawString(FontPack.DebugFontLarge, "Score: " + GameMode_Coins_Collected.ToString(), new Vector2(900, 100), Color.White);
									}
								}
							}
							else if (GameMode_Flip)
							{
								guiBatch.Draw(TexturePack.Gui_Timer, new Vector2(80, 75), Color.White);
								// Flip mode draws the timer icon even on the frame it runs out. On
								// timeout it leaves game mode and shows a message box.
								if (Game_Time_Trial_Mode_Timer.TotalSeconds > 30)
								{
									GameMode = false;
									GameMode_Flip = false;
									MessageBoxHander.NewMsg("Out Of Time!", "Unfortunately you ran", "out of time");
								}
								else
								{
									if (Game_Time_Trial_Mode_Timer.TotalSeconds > 25)
									{
										timesincetick += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

										if (timesincetick > 500)
										{
											timesincetick = 0;
											Soundsystem.EffectSystem.TickSound.Play();
										}

										guiBatch.DrawString(FontPack.DebugFontLarge, BelreRo.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(152, 102), Color.Black);
										guiBatch.DrawString(FontPack.DebugFontLarge, BelreRo.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(150, 100), Color.Red);
									}
									else
									{
										guiBatch.DrawString(FontPack.DebugFontLarge, BelreRo.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(152, 102), Color.Black);
										guiBatch.DrawString(FontPack.DebugFontLarge, BelreRo.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(150, 100), Color.White);
									}
									guiBatch.DrawString(FontPack.DebugFontLarge, "Flips: " + ((int)Player1.Flip_Counter).ToString(), new Vector2(902, 102), Color.Black);
									guiBatch.DrawString(FontPack.DebugFontLarge, "Flips: " + ((int)Player1.Flip_Counter).ToString(), new Vector2(900, 100), Color.White);
								}
							}
							
							else if (GameMode_LongJump)
							{
								// Distance is updated only while the rider is on the bike, so
								// after falling off the last value stays on screen. It is the X
								// position minus 3494, clamped at zero; an X of 3600 shows 106.
								if (!Player1._Off_Bike)
								{
									GameMode_Distance = Player1.Frame_body.Position.X - 3494;
								}
								if (GameMode_Distance < 0)
								{
									GameMode_Distance = 0;
								}
								guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Distance: " + ((int)GameMode_Distance).ToString(), new Vector2(802, 102), Color.Black);
								guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Distance: " + ((int)GameMode_Distance).ToString(), new Vector2(800, 100), Color.White);
							}
							else
							{
								Color _tokenColour = Color.White;
								// The warning colour appears once the boost timer reaches 80
								// percent of the maximum; with a 5-second maximum, that is 4
								// seconds. The check that the maximum is positive stops a maximum
								// of 0 from turning every frame orange.
								if (Player1._Max_Boosting_Time > 0.0f && Player1._Is_Boosting_Timer >= (Player1._Max_Boosting_Time * 0.8f))
								{
									_tokenColour = Color.OrangeRed;
								}
								if (_tokenColour == Color.OrangeRed)
								{
									// Both rumble motors are set on every frame that the warning
									// colour is active.
									ProfileOne.SetSRumble(1f, 100);
									ProfileOne.SetLRumble(1f, 100);
								}
								

								// Ball mode and levels with no tokens hide the token counter.
								if (!GameMode_Ball && _totaltokens > 0)
								{
									TexturePack.Game_Token.Draw(gameTime, guiBatch, new Vector2(60, 90), Color.White);
									guiBatch.DrawString(FontPack.DebugFontLarge, (_tokensgot).ToString() + "/" + (_totaltokens).ToString(), new Vector2(152, 102), Color.Black);
									guiBatch.DrawString(FontPack.DebugFontLarge, (_tokensgot).ToString() + "/" + (_totaltokens).ToString(), new Vector2(150, 100), _tokenColour);
								}

									guiBatch.Draw(TexturePack.Gui_Timer, new Vector2(900, 75), Color.White);
								
								guiBatch.DrawString(FontPack.DebugFontLarge, BelreRo.Timespan_To_String(Game_Time_Trial_Mode_Timer), new Vector2(992, 102), Color.Black);
								guiBatch.DrawString(FontPack.DebugFontLarge, BelreRo.Timespan_To_String(Game_Time_Trial_Mode_Timer), new Vector2(990, 100), _tokenColour);

								if (Game_Lap_Counter > 0)
								{
									// Game_Current_Lap counts from zero, so 1 is added for
									// display. Lap 1 of 3 shows as "Laps: 2 / 3". Once every lap
									// is done the display holds at the lap count.
									if (Game_Current_Lap < Game_Lap_Counter)
									{
										guiBatch.DrawString(FontPack.DebugFontLarge, "Laps: " + (Game_Current_Lap + 1).ToString() + " / " + Game_Lap_Counter.ToString(), new Vector2(992, 202), Color.Black);
										guiBatch.DrawString(FontPack.DebugFontLarge, "Laps: " + (Game_Current_Lap + 1).ToString() + " / " + Game_Lap_Counter.ToString(), new Vector2(990, 200), _tokenColour);
									}
									else
									{
										guiBatch.DrawString(FontPack.DebugFontLarge, "Laps: " + Game_Lap_Counter.ToString() + " / " + Game_Lap_Counter.ToString(), new Vector2(992, 202), Color.Black);
										guiBatch.DrawString(FontPack.DebugFontLarge, "Laps: " + Game_Lap_Counter.ToString() + " / " + Game_Lap_Counter.ToString(), new Vector2(990, 200), _tokenColour);
									}
								}
							}
						}
						else if (!_Thread_Phyiscs_Prossesing_Load)
						{

							Color _tokenColour = Color.White;
							if (Player1._Max_Boosting_Time > 0.0f && Player1._Is_Boosting_Timer >= (Player1._Max_Boosting_Time * 0.9f))
							{
								_tokenColour = Color.Red;
							}
							if (_tokenColour == Color.Red)
							{
								ProfileOne.SetSRumble(1f, 100);
								ProfileOne.SetLRumble(1f, 100);
							}
							if (_totaltokens > 0)
							{
								TexturePack.Game_Token.Draw(gameTime, guiBatch, new Vector2(60, 90), Color.White);
								guiBatch.DrawString(FontPack.DebugFontLarge, (_tokensgot).ToString() + "/" + (_totaltokens).ToString(), new Vector2(152, 102), Color.Black);
								guiBatch.DrawString(FontPack.DebugFontLarge, (_tokensgot).ToString() + "/" + (_totaltokens).ToString(), new Vector2(150, 100), _tokenColour);
							}
							guiBatch.Draw(TexturePack.Gui_Timer, new Vector2(900, 75), Color.White);

							guiBatch.DrawString(FontPack.DebugFontLarge, BelreRo.Timespan_To_String(Game_Time_Trial_Mode_Timer), new Vector2(992, 102), Color.Black);
							guiBatch.DrawString(FontPack.DebugFontLarge, BelreRo.Timespan_To_String(Game_Time_Trial_Mode_Timer), new Vector2(990, 100), _tokenColour);

							if (Game_Lap_Counter > 0)
							{
								guiBatch.DrawString(FontPack.DebugFontLarge, "Laps: " + Game_Current_Lap.ToString() + " / " + Game_Lap_Counter.ToString(), new Vector2(992, 202), Color.Black);
								guiBatch.DrawString(FontPack.DebugFontLarge, "Laps: " + Game_Current_Lap.ToString() + " / " + Game_Lap_Counter.ToString(), new Vector2(990, 200), _tokenColour);
							}
						}
					}
					// When the rider is off the bike, the Continue, Restart and Exit labels are
					// drawn with their A, Y and X button images.
					if (Player1._Off_Bike)
					{
						guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Continue", new Vector2(103, 603), Color.Black);
						guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Continue", new Vector2(100, 600), Color.White);
						guiBatch.Draw(buttonA, new Vector2(350, 602), Color.White);
						guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Restart", new Vector2(533, 603), Color.Black);
						guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Restart", new Vector2(530, 600), Color.White);
						guiBatch.Draw(buttonY, new Vector2(720, 602), Color.White);
						guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Exit", new Vector2(993, 603), Color.Black);
						guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Exit", new Vector2(990, 600), Color.White);
						guiBatch.Draw(buttonX, new Vector2(1100, 602), Color.White);

					}
					if (drawStats)
					{
						DrawStats();
					}
					guiBatch.End();
				}
				// A second GUI batch is drawn after the HUD, so menus, the submit screen, message
				// boxes and debug output appear on top of it.
				guiBatch.Begin();
				// Menus are drawn while a bike is being chosen, even during loading, and at any
				// other time outside game mode when nothing is loading.
				if (Menus.SelectingBike || (!_Thread_Phyiscs_Prossesing_Load && !GameMode))
				{
					Menus.Draw(gameTime);
					
				}
				if (InGameMenu && GameMode)
				{
					DrawGameMenu(ref gameTime);
				}
				if (GameMode && !_Thread_Phyiscs_Prossesing_Load && !_Thread_Phyiscs_Prossesing_Save)
				{
					if (!CompletedLevel)
					{
						if (Update_Sumbit_Screen)
						{
							DrawSubmitScreen();
						}
					}
					
				}
				if (!_Thread_Phyiscs_Prossesing_Load)
				{
					// Message boxes are held back while a level loads, so they stay queued until
					// the physics thread is done.
					MessageBoxHander.Draw(ref guiBatch, FontPack.DebugFontLarge, FontPack.DebugFont);
				}

				if (DebugMode)
				{
					OutputHandler.Draw(ref guiBatch, ref gameTime);
				}
				
				guiBatch.End(); 
			}
			// The base call lets XNA draw any registered game components after this frame's
			// drawing.
			base.Draw(gameTime);
		}

		public void DrawStats()
		{
			
		}
	}
}
