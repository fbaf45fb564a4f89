/*
 * Handles input while the in-game pause menu is open, with two screens chosen by
 * ShowingControlePresets: the main pause actions and a control preset chooser. Each action fires
 * only on a press edge, found by comparing Pad1 with LastPad1 and kb with lastkb, so a held button
 * acts once. Restart (Y) and exit (X) either run at once or, when tokens collected this run would
 * be lost, open a confirmation box and set restart or exitgame. A later call then sees
 * MessageBoxHander.Confirm or Cancel and finishes or drops the pending action.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using ProjectMercury;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Update game but on main menu
        /// </summary>
        /// <param name="time"></param>
        public void UpdateGameMenu(ref GameTime time)
        {
            // update the game menu
            if (!ShowingControlePresets)
            {
                // Only the gamepad B button opens the preset screen; there is no keyboard key for
                // it.
                if (Pad1.Buttons.B == ButtonState.Pressed && LastPad1.Buttons.B == ButtonState.Released)
                {
                    ShowingControlePresets = true;
                }
                // && binds tighter than ||, so either the pad edge or the keyboard A edge resumes
                // play.
                if (Pad1.Buttons.A == ButtonState.Pressed && LastPad1.Buttons.A == ButtonState.Released || kb.IsKeyDown(Keys.A) && lastkb.IsKeyUp(Keys.A))
                {
                    InGameMenu = false;
                }

                // This completes a restart that was held back for confirmation by the Y handler
                // below. It runs the same reset as the immediate path, then sets Pad1 and LastPad1
                // to the box's pad state so that no new press edge is seen this frame.
                if (MessageBoxHander.Confirm && restart)
                {
                    GameMode_Distance = 0;
                    GameMode_LongJump_Count = 0;
                    LoadLevelStart(true); camera.BreakPan(); InGameMenu = false; Player1.Frame_body.Enabled = true; BelreRo.ClearFade();
                    Game_Time_Trial_Mode_Timer = TimeSpan.Zero;
                    OutputHandler.Clear();
                    MessageBoxHander.Is_Showing_Msg = false;
                    MessageBoxHander.Confirm = false;
                    Player1.Score = 0;
                    Pad1 = MessageBoxHander.pad;
                    LastPad1 = Pad1;
                    restart = false;
                }
                // Cancel drops whichever action was pending. Making LastPad1 equal to Pad1 stops
                // the cancelling press from also counting as a menu press.
                if (MessageBoxHander.Cancel)
                {
                    restart = false;
                    exitgame = false;
                    Pad1 = MessageBoxHander.pad;
                    LastPad1 = Pad1;
                    MessageBoxHander.Cancel = false;
                }
                if (Pad1.Buttons.Y == ButtonState.Pressed && LastPad1.Buttons.Y == ButtonState.Released || kb.IsKeyDown(Keys.Y) && lastkb.IsKeyUp(Keys.Y))
                {
                        
                        // The check only runs when no box is already showing, so repeated Y
                        // presses cannot stack prompts.
                        if (!MessageBoxHander.Is_Showing_Msg)
                        {
                            // The saved count for the level is compared with the tokens marked
                            // Collected in this run. For example, 2 saved and 3 collected in-run
                            // gives 3 > 2, so the player is asked; 2 collected restarts without
                            // asking.
                            int Token_Collected = Menus.TokenHandler.GetNumberOfCollectedTokens(Menus.CurrentLevel);
                            int Token_Collected_Ingame = 0;
                            // Only the first tokenpointer entries of GameTokens are counted.
                            for (int j = 0; j < tokenpointer; j++)
                            {
                                if (GameTokens[j].Collected)
                                {
                                    Token_Collected_Ingame++;
                                }
                            }
                            // With CheckPointStartLoc at Vector2.Zero, the restart happens without
                            // a prompt even if tokens would be lost.
                            if (Token_Collected_Ingame > Token_Collected && CheckPointStartLoc != Vector2.Zero)
                            {
                                MessageBoxHander.NewMsgConfirm("Continue?", "Any tokens you collected", "will be lost. Do you wish", "to restart");
                                // The flag stays set across frames until the box reports Confirm
                                // or Cancel.
                                restart = true;   
                            }
                            else
                            {
                                // This immediate path resets like the confirmed one but leaves
                                // Pad1 untouched, since no box was shown.
                                GameMode_Distance = 0;
                                GameMode_LongJump_Count = 0;
                                LoadLevelStart(true); camera.BreakPan(); InGameMenu = false; Player1.Frame_body.Enabled = true; BelreRo.ClearFade();
                                Game_Time_Trial_Mode_Timer = TimeSpan.Zero;
                                OutputHandler.Clear();
                                MessageBoxHander.Is_Showing_Msg = false;
                                MessageBoxHander.Confirm = false;
                                Player1.Score = 0;
                            }
                        }
                    
                }
                // This completes a confirmed exit. It clears every game mode flag, takes the
                // player back onto the bike and stops the body's motion so that no momentum
                // carries over. It also switches the sound to menu mode and asks for a save soon.
                if (MessageBoxHander.Confirm && exitgame)
                {
                    GameMode_LongJump = false; 
                    GameMode_Coin_Dash = false; 
                    GameMode_Wheely = false;
                    GameMode_Flip = false; 
                    GameMode_Distance = 0;
                    GameMode_Ball = false;
                    exitgame = false;
                    GameMode = false;
                    InGameMenu = false; 
                    Player1.Frame_body.Rotation = 0; 
                    Player1._Off_Bike = false;
                    OutputHandler.Clear();
                    // Syncing both keyboard states suppresses keyboard edges for the rest of this
                    // frame.
                    lastkb = kb;
                    LastPad1 = Pad1;
                    BelreRo.ClearFade();
                    Player1.Frame_body.ClearForce();
                    Player1.Frame_body.ClearImpulse();
                    Player1.Frame_body.LinearVelocity = Vector2.Zero;
                    Soundsystem.setmode("menu");
                    exitgame = false;
                    Menus.SaveSoon = true;
                    Pad1 = MessageBoxHander.pad;
                    LastPad1 = Pad1;
                }
                // X (pad or keyboard) leaves the level for the main menu.
                if (Pad1.Buttons.X == ButtonState.Pressed && LastPad1.Buttons.X == ButtonState.Released || kb.IsKeyDown(Keys.X) && lastkb.IsKeyUp(Keys.X))
                {
                    LastPad1 = Pad1;
                    lastkb = kb;

                    if (!MessageBoxHander.Is_Showing_Msg)
                    {
                        int Token_Collected = Menus.TokenHandler.GetNumberOfCollectedTokens(Menus.CurrentLevel);
                        int Token_Collected_Ingame = 0;
                        for (int j = 0; j < tokenpointer; j++)
                        {
                            if (GameTokens[j].Collected)
                            {
                                Token_Collected_Ingame++;
                            }
                        }
                        // Unlike restart, there is no checkpoint condition here: any gain over the
                        // saved token count triggers the prompt.
                        if (Token_Collected_Ingame > Token_Collected)
                        {
                            
                            MessageBoxHander.NewMsgConfirm("Exit?", "Any tokens you collected", "will be lost. Do you wish", "to exit");
                            exitgame = true;
                            
                        }
                        else
                        {
                            // This is the same teardown as the confirmed exit path above, run at
                            // once because no tokens would be lost.
                            GameMode_LongJump = false; GameMode_Coin_Dash = false; GameMode_Wheely = false; GameMode_Flip = false; GameMode_Distance = 0; GameMode_Ball = false; exitgame = false; GameMode = false; Player1._Off_Bike = false; InGameMenu = false; Player1.Frame_body.Rotation = 0; OutputHandler.Clear();
                            lastkb = kb;
                            LastPad1 = Pad1;
                            BelreRo.ClearFade();
                            Player1.Frame_body.ClearForce();
                            Player1.Frame_body.ClearImpulse();
                            Player1.Frame_body.LinearVelocity = Vector2.Zero;
                            Soundsystem.setmode("menu");
                            // Returning ends this call immediately after the teardown.
                            Menus.SaveSoon = true; return;
                        }
                    }
                }
            }
            else
            {//Showing control preset GUI
                // A left press comes from the keyboard arrow, the D-pad or a thumbstick flick,
                // each compared with the previous frame.
                if ((kb.IsKeyDown(Keys.Left) && lastkb.IsKeyUp(Keys.Left)) || (Pad1.DPad.Left == ButtonState.Pressed && LastPad1.DPad.Left == ButtonState.Released) || (Pad1.IsButtonDown(Buttons.LeftThumbstickLeft) && LastPad1.IsButtonUp(Buttons.LeftThumbstickLeft)))
                {
                    //Prev Preset
                    if (CurrentPlayerPreset > 0)
                    {
                        // Presets run from 0 to 3. At 0 a left press does nothing, and at 3 a
                        // right press does nothing.
                        CurrentPlayerPreset--;
                    }
                }
                if ((kb.IsKeyDown(Keys.Right) && lastkb.IsKeyUp(Keys.Right)) || (Pad1.DPad.Right == ButtonState.Pressed && LastPad1.DPad.Right == ButtonState.Released) || (Pad1.IsButtonDown(Buttons.LeftThumbstickRight) && LastPad1.IsButtonUp(Buttons.LeftThumbstickRight)))
                {
                    //Next Preset
                    if (CurrentPlayerPreset < 3)
                    {
                        CurrentPlayerPreset++;
                    }
                }

                // CurrentPlayerPreset changes as soon as the player moves through the presets, so
                // closing with B keeps the current choice rather than reverting it.
                if (Pad1.Buttons.B == ButtonState.Pressed && LastPad1.Buttons.B == ButtonState.Released)
                {
                    ShowingControlePresets = false;
                }

                if (Pad1.Buttons.A == ButtonState.Pressed && LastPad1.Buttons.A == ButtonState.Released)
                {
                    ShowingControlePresets = false;

                    // Preset 3 is still kept; the box only tells the player about it.
                    if (CurrentPlayerPreset == 3)
                    {
                        MessageBoxHander.NewMsg("Controls", "This control scheme is not", "recommended as you may ", "not be able to ride on balls.");
                    }
                }
            }
        }
    }
}
