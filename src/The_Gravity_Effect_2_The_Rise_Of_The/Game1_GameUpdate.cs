/*
 * Advances one frame of a level in play, reading current and previous keyboard and gamepad
 * snapshots (kb/lastkb, Pad1/LastPad1) so that a press is detected as an up-to-down edge. When the
 * in-game menu is open only the menu is updated, and while a message box is showing nothing here
 * runs, so the world freezes until the box closes. Otherwise the frame moves through these steps
 * in order: tutorial progress, pickups and game-mode rules, the sky, custom gravity fields and
 * camera tilt, teleporters, message-box results, restart and exit input, camera follow, and
 * finally the per-object updates. Several restart paths put objects, switches and fields back from
 * stored start arrays that are indexed in step with the live ones.
 */
using System.Linq;
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Controllers;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Dynamics.Springs;
using FarseerGames.FarseerPhysics.Factories;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="time">Provides a snapshot of timing values.</param>
        public void GameUpdate(ref GameTime time)
        {
            if (InGameMenu == false)
            {
                // Confirm and Cancel results further down are only read on a frame where the box
                // has already closed, because this whole block is skipped while it is showing.
                if (MessageBoxHander.Is_Showing_Msg == false)
                {
                    if (_Showing_Tutorial)
                    {
                        // An A press edge from either device advances any step. The step checks
                        // below then run in order within the same frame, so one frame can move
                        // more than one step. For example, at step 0, pressing A while holding the
                        // right trigger past 0.5 goes 0 → 1 → 2.
                        if ((kb.IsKeyDown(Keys.A) == true && lastkb.IsKeyUp(Keys.A) == true) || Pad1.Buttons.A == ButtonState.Pressed && LastPad1.Buttons.A == ButtonState.Released)
                        {
                            _Showing_Tutorial_Number += 1;
                        }
                        // Steps 1 to 6 each wait for a held gamepad input (a level test, not an
                        // edge): right trigger, left trigger, stick left, stick right, B, then
                        // Back.
                        if (_Showing_Tutorial_Number == 1 && Pad1.Triggers.Right > 0.5f)
                        {
                            _Showing_Tutorial_Number += 1;
                        }
                        if (_Showing_Tutorial_Number == 2 && Pad1.Triggers.Left > 0.5f)
                        {
                            _Showing_Tutorial_Number += 1;
                        }
                        if (_Showing_Tutorial_Number == 3 && Pad1.IsButtonDown(Buttons.LeftThumbstickLeft) == true)
                        {
                            _Showing_Tutorial_Number += 1;
                        }
                        if (_Showing_Tutorial_Number == 4 && Pad1.IsButtonDown(Buttons.LeftThumbstickRight) == true)
                        {
                            _Showing_Tutorial_Number += 1;
                        }
                        if (_Showing_Tutorial_Number == 5 && Pad1.IsButtonDown(Buttons.B) == true)
                        {
                            _Showing_Tutorial_Number += 1;
                        }
                        // Step 6 and steps 8 and 9 share one if/else-if chain, so only one of them
                        // can advance per frame. Pressing X at step 8 reaches 9, and step 10 needs
                        // a later fresh X press.
                        if (_Showing_Tutorial_Number == 6 && Pad1.IsButtonDown(Buttons.Back) == true)
                        {
                            _Showing_Tutorial_Number += 1;
                        }
                        else if (_Showing_Tutorial_Number == 8 && Pad1.IsButtonDown(Buttons.X) == true && LastPad1.IsButtonUp(Buttons.X) == true)
                        {
                            _Showing_Tutorial_Number += 1;
                        }
                        else if (_Showing_Tutorial_Number == 9 && Pad1.IsButtonDown(Buttons.X) == true && LastPad1.IsButtonUp(Buttons.X) == true)
                        {
                            _Showing_Tutorial_Number += 1;
                        }
                        // Reaching step 7 hides the tutorial. It reopens at step 8 from the else
                        // branch below, once the player has some boost time.
                        if (_Showing_Tutorial_Number == 7)
                        {
                            _Showing_Tutorial = false;
                        }
                        // Step 10 has no dedicated check, so only the A press above moves it to
                        // 11. The extra increment here leaves the counter at 12, outside every
                        // numbered step, and both ghosts are switched on as the tutorial ends.
                        if (_Showing_Tutorial_Number > 10)
                        {
                            _Showing_Tutorial_Number += 1;
                            _Showing_Tutorial = false;
                            GhostLevelData.ShowFirstGhost = true;
                            GhostLevelData.ShowPbGhots = true;
                        }
                    }
                    else
                    {
                        // The tutorial resumes only from step 7, and only after
                        // Player1._Max_Boosting_Time becomes positive; any other hidden step stays
                        // hidden.
                        if (_Showing_Tutorial_Number == 7 && Player1._Max_Boosting_Time > 0)
                        {
                            _Showing_Tutorial_Number += 1;
                            _Showing_Tutorial = true;
                        }
                    }

                    // Coin pickup is a plain distance test against the frame body. A coin counts
                    // when the frame is within 85 units while the player is alive and on the bike,
                    // and the Collected flag stops the same coin from being counted again.
                    foreach (CoinClass coins in CoinPos)
                    {
                        if (coins.Collected == false)
                        {
                            float checkdis = (Player1.Frame_body.Position - coins.Pos).Length();

                            if (checkdis < 85 && Player1.Alive == true && Player1._Off_Bike == false)
                            {
                                coins.Collected = true;
                                GameMode_Coins_Collected += 1;
                            }
                        }
                    }
                    // Wheely mode records distance as the frame's X position, and only while the
                    // player is alive and on the bike; afterwards the last value is kept. The
                    // value is clamped at 0 on every frame once the run has started.
                    if (GameMode_Wheely == true && Player1.Frame_body.IsStatic == false)
                    {
                        if (Player1.Alive == true && Player1._Off_Bike == false)
                        {
                            GameMode_Distance = Player1.Frame_body.Position.X;
                        }
                        if (GameMode_Distance < 0)
                        {
                            GameMode_Distance = 0;
                        }
                        // The frame's collision response is turned off while riding and back on
                        // once the rider is off the bike or not alive, so during a run the frame
                        // detects contacts without a physical response to them.
                        if (Player1._Off_Bike == false && Player1.Alive == true)
                        {
                            Player1.Frame_Collision_Detector.CollisionResponseEnabled = false;
                        }
                        else
                        {
                            Player1.Frame_Collision_Detector.CollisionResponseEnabled = true;
                        }
                    }

                    // Spinner mode winds GameObjects[0] in the negative direction per frame, not
                    // per second. It drops by 0.0004 each frame until it passes about -0.1, which
                    // takes roughly 250 frames from rest, and then by 0.00004 each frame with no
                    // lower limit. A static frame (run not started) holds it at 0.
                    if (GameMode_Spinner == true && InGameMenu == false)
                    {
                        if (Player1.Frame_body.IsStatic == true)
                        {
                            GameObjects[0].RotatingSpeed = 0;
                        }
                        else
                        {
                            if (GameObjects[0].RotatingSpeed > -0.1f)
                            {
                                GameObjects[0].RotatingSpeed -= 0.0004f;

                            }
                            else
                            {
                                GameObjects[0].RotatingSpeed -= 0.00004f;
                            }
                        }
                    }

                    if (GameMode_LongJump == true)
                    {
                        // A long-jump run starts on a fresh push of the right stick in any
                        // direction or a fresh Space press. Each such press also adds a fixed
                        // torque of 900000 to Wheel1 and, if that wheel is grounded, triggers dust
                        // 30 units along +Y from it.
                        if ((Pad1.IsButtonDown(Buttons.RightThumbstickUp) == true && LastPad1.IsButtonUp(Buttons.RightThumbstickUp) == true)
                            || (Pad1.IsButtonDown(Buttons.RightThumbstickDown) == true && LastPad1.IsButtonUp(Buttons.RightThumbstickDown) == true)
                            || (Pad1.IsButtonDown(Buttons.RightThumbstickLeft) == true && LastPad1.IsButtonUp(Buttons.RightThumbstickLeft) == true)
                            || (Pad1.IsButtonDown(Buttons.RightThumbstickRight) == true && LastPad1.IsButtonUp(Buttons.RightThumbstickRight) == true)
                            || (kb.IsKeyDown(Keys.Space) == true && lastkb.IsKeyUp(Keys.Space) == true))
                        {
                            Player1.Frame_body.IsStatic = false;
                            Player1.Wheel1_body.ApplyTorque(900000);
                            if (Player1.Wheel1_Grounded == true)
                            {
                                BuildEmiters.DustCloudEmitter.Trigger(Player1.Wheel1_body.Position + new Vector2(0, 30));
                            }
                        }

                        // The submit screen is flagged once either wheel is grounded after a
                        // positive distance has been recorded; GameMode_Distance itself is not
                        // changed here.
                        if (Player1.Wheel1_Grounded == true || Player1.Wheel2_Grounded == true)
                        {
                            if (GameMode_Distance > 0)
                            {
                                Update_Sumbit_Screen = true;
                            }
                        }
                    }

                    // Subtracting (-2000, 500) places the snow trigger at +2000 in X and -500 in Y
                    // from the frame, so the snow spawns well off to one side of the player.
                    if (Level_Editor_Texture_Set == 3)
                    {
                        SnowEffect.Trigger(Player1.Frame_body.Position - new Vector2(-2000, 500));
                    }

                    // The time-trial clock advances only while the run has started and the rider
                    // is on the bike, so time off the bike is not counted. Ghost playback is
                    // driven by this accumulated time, not by frame count.
                    if (Player1.Frame_body.IsStatic == false && Player1._Off_Bike == false)
                    {
                        Game_Time_Trial_Mode_Timer += time.ElapsedGameTime;

                        GhostLevelData.Update(Game_Time_Trial_Mode_Timer);
                    }

                    // Every sun and moon position uses a circle of radius 1000 around (600, 1000).
                    // The sun sits at (-sin a, cos a) on it, and the moon at angle a − π, which is
                    // the sun's point mirrored through the centre. Day_System 2 pins a = 3, which
                    // puts the sun at about (459, 10).
                    if (Day_System == 2)
                    {
                        Game_Sun_Angle = 3;
                        Game_Sun_Pos = new Vector2(-(float)Math.Sin(Game_Sun_Angle), (float)Math.Cos(Game_Sun_Angle)) * 1000 + new Vector2(600, 1000);
                    }
                    else if (Day_System == 3)
                    {
                        // A fixed angle of 5.9 puts the sun near (974, 1927) and the moon at the
                        // mirrored point near (226, 73).
                        Game_Sun_Angle = 5.9f;
                        Game_Sun_Pos = new Vector2(-(float)Math.Sin(Game_Sun_Angle), (float)Math.Cos(Game_Sun_Angle)) * 1000 + new Vector2(600, 1000);
                        Game_Moon_Pos = new Vector2(-(float)Math.Sin(Game_Sun_Angle - Math.PI), (float)Math.Cos(Game_Sun_Angle - Math.PI)) * 1000 + new Vector2(600, 1000);
                    }
                    else if (Day_System == 1)
                    {
                        if (Level_Editor_Planet == true)
                        {
                            // The teleporter X span starts inverted (+∞, −∞), so the first
                            // non-null teleporter sets both ends.
                            float _Lowest_X_Pos = float.PositiveInfinity;
                            float _Highest_X_Pos = float.NegativeInfinity;

                            for (int i = 0; i < TeleporterPointer; i++)
                            {
                                if (GameTeleporters[i] != null)
                                {
                                    if (GameTeleporters[i].Rect.X < _Lowest_X_Pos)
                                    {
                                        _Lowest_X_Pos = GameTeleporters[i].Rect.X;
                                    }
                                    if (GameTeleporters[i].Rect.X > _Highest_X_Pos)
                                    {
                                        _Highest_X_Pos = GameTeleporters[i].Rect.X;
                                    }
                                }
                            }

                            float _Cam_Full_X_Pos = (camera.pos.X - _Lowest_X_Pos);
                            float _Max_X_Pos = _Highest_X_Pos - _Lowest_X_Pos;
                            float _Cam_X_Pos_Perec = _Max_X_Pos > 0 ? _Cam_Full_X_Pos / _Max_X_Pos : 0;

                            // On a planet level the sun angle follows the camera's fraction of the
                            // span between the leftmost and rightmost teleporter, so one full
                            // sweep of that span turns the sky once. Example: with teleporters at
                            // X 0 and 10000 and the camera at 2500, the fraction is 0.25 and the
                            // angle is 2π − (π/2 − 1), about 5.71. With fewer than two distinct
                            // teleporter X values there is no span and the fraction is taken as 0.
                            Game_Sun_Angle = (MathHelper.TwoPi - (MathHelper.TwoPi * _Cam_X_Pos_Perec - 1));
                            Game_Sun_Pos = new Vector2(-(float)Math.Sin(Game_Sun_Angle), (float)Math.Cos(Game_Sun_Angle)) * 1000 + new Vector2(600, 1000);
                            // After the shared formula, the sun's X is divided by 1.2 and the
                            // moon's X by 1.4 and then shifted by 150. This squeezes both arcs
                            // horizontally while Y stays on the full circle.
                            Game_Sun_Pos.X /= 1.2f;
                            Game_Moon_Pos = new Vector2(-(float)Math.Sin(Game_Sun_Angle - Math.PI), (float)Math.Cos(Game_Sun_Angle - Math.PI)) * 1000 + new Vector2(600, 1000);
                            Game_Moon_Pos.X /= 1.4f;

                            Game_Moon_Pos.X += 150;
                        }
                        else
                        {
                            // Off planet levels the angle runs a day cycle driven by elapsed
                            // seconds. Between 2 and 4.2 radians it moves at 1/25 rad per second,
                            // and elsewhere at 1/5. So that 2.2-radian stretch lasts about 55 s
                            // and the remaining ~4.08 radians about 20 s per cycle.
                            if (Game_Sun_Angle > 4.2f || Game_Sun_Angle < 2)
                            {
                                Game_Sun_Angle += (float)time.ElapsedGameTime.TotalSeconds / 5f;
                            }
                            else
                            {
                                Game_Sun_Angle += (float)time.ElapsedGameTime.TotalSeconds / 25f;
                            }
                            Game_Sun_Pos = new Vector2(-(float)Math.Sin(Game_Sun_Angle), (float)Math.Cos(Game_Sun_Angle)) * 1000 + new Vector2(600, 1000);
                            Game_Moon_Pos = new Vector2(-(float)Math.Sin(Game_Sun_Angle - Math.PI), (float)Math.Cos(Game_Sun_Angle - Math.PI)) * 1000 + new Vector2(600, 1000);
                            // Here the whole moon vector is divided by 1.3, which scales both
                            // coordinates toward the origin rather than toward the circle's
                            // centre.
                            Game_Moon_Pos /= 1.3f;
                            // Subtracting 2π leaves sin and cos unchanged and keeps the angle in
                            // range, so the 2 and 4.2 thresholds apply again on every cycle.
                            if (Game_Sun_Angle > MathHelper.TwoPi)
                            {
                                Game_Sun_Angle -= MathHelper.TwoPi;
                            }
                        }
                    }

                    // Tilt starts at 0 each frame. Rectangle fields add to it, round fields
                    // overwrite it, and the result is handed to the camera after the field loop.
                    float Cam_Tilt = 0;

                    if (InGameMenu == false)
                    {
                        // Gravity fields are skipped entirely while any checkpoint or level-start
                        // create/load flag, or either physics load/save flag, is set. During those
                        // operations no field forces or tilt are applied.
                        if (_Thread_CreateCheckPoint == false &&
                            _Thread_CreateLevelStart == false &&
                            _Thread_LoadCheckPoint == false &&
                            _Thread_LoadLevelStart == false &&
                            _Thread_Phyiscs_Prossesing_Load == false &&
                            _Thread_Phyiscs_Prossesing_Save == false)
                        {
                            // Only fields that are on are processed. TimeOfFlip counts down in
                            // milliseconds and toggles the on flag once it reaches zero or below.
                            // After that the countdown does not fire again unless TimeOfFlip is
                            // set above zero again.
                            for (int i = 0; i < gravityfieldpointer; i++)
                            {
                                if (GameGravityFields[i] != null && GameGravityFields[i].on == true)
                                {
                                    if (GameGravityFields[i].TimeOfFlip > 0)
                                    {
                                        GameGravityFields[i].TimeOfFlip -= (float)time.ElapsedGameTime.TotalMilliseconds;
                                        if (GameGravityFields[i].TimeOfFlip <= 0)
                                        {
                                            GameGravityFields[i].on = !GameGravityFields[i].on;
                                        }
                                    }

                                    // Rectangle fields push each dynamic, enabled, gravity-obeying
                                    // geometry at every world vertex inside the rectangle with
                                    // gravity × mass / (vertex count + 1). Example: a 4-vertex
                                    // body wholly inside gets 4/5 of gravity × mass in total. A
                                    // body only partly inside is pushed only at its inside
                                    // vertices, which also turns it.
                                    if (GameGravityFields[i].RectField == true)
                                    {
                                        foreach (Geom g in physicsSimulator.GeomList)
                                        {
                                            if (g.Body.IsStatic == false && g.Body.Enabled == true && g.Body.IgnoreGravity == false)
                                            {
                                                foreach (Vector2 p in g.WorldVertices)
                                                {
                                                    // Vertices are truncated to integer points because
                                                    // Rectangle.Contains takes integers.
                                                    Point po = new Point((int)p.X, (int)p.Y);
                                                    if (GameGravityFields[i].rect.Contains(po))
                                                    {
                                                        g.Body.ApplyForceAtWorldPoint(GameGravityFields[i].gravity * g.Body.Mass / (g.WorldVertices.Count + 1), new Vector2(po.X, po.Y));
                                                    }
                                                }
                                            }
                                        }

                                        // Rectangle-field tilt is measured at the head collision
                                        // body and adds atan2(gravity.Y + 9.81, gravity.X) − π/2.
                                        // Example: gravity (0, 0) gives atan2(9.81, 0) − π/2 = 0,
                                        // and gravity (0, −19.62) gives atan2(−9.81, 0) − π/2 =
                                        // −π, a full flip. Overlapping rectangle fields sum their
                                        // tilts.
                                        if (GameGravityFields[i].RotateCam == true)
                                        {
                                            if (GameGravityFields[i].rect.Contains(new Point((int)Player1.Rider._Head_Col.Position.X, (int)Player1.Rider._Head_Col.Position.Y)))
                                            {
                                                Cam_Tilt += (float)Math.Atan2((GameGravityFields[i].gravity.Y + 9.81f), GameGravityFields[i].gravity.X) - MathHelper.PiOver2;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Round fields treat rect.X and rect.Y as the centre and
                                        // half of rect.Width as the radius. Vertex_Dist holds the
                                        // absolute X and Y gaps, so its length is the
                                        // straight-line distance from the centre.
                                        foreach (Geom g in physicsSimulator.GeomList)
                                        {
                                            if (g.Body.IsStatic == false && g.Body.Enabled == true && g.Body.IgnoreGravity == false)
                                            {
                                                foreach (Vector2 p in g.WorldVertices)
                                                {
                                                    Vector2 Rect_To_Point = new Vector2(p.X - GameGravityFields[i].rect.X, p.Y - GameGravityFields[i].rect.Y);
                                                    Rect_To_Point.Normalize();
                                                    Vector2 Vertex_Dist = new Vector2(MathHelper.Distance(GameGravityFields[i].rect.X, p.X), MathHelper.Distance(GameGravityFields[i].rect.Y, p.Y));
                                                    if (Vertex_Dist.Length() < GameGravityFields[i].rect.Width / 2f)
                                                    {
                                                        // Inside the radius, each vertex is pulled toward
                                                        // the centre by Strength × mass / (n + 1), where n
                                                        // is the vertex count, along the negated
                                                        // centre-to-vertex direction. A second force, mass ×
                                                        // −Gravity / (n + 1), counters most of the
                                                        // simulator's gravity on a body that is wholly
                                                        // inside.
                                                        g.Body.ApplyForceAtWorldPoint(-GameGravityFields[i].Strength * g.Body.Mass * Rect_To_Point / (g.WorldVertices.Count + 1), p);
                                                        g.Body.ApplyForceAtWorldPoint(g.Body.Mass * -physicsSimulator.Gravity / (g.WorldVertices.Count + 1), p);
                                                        
                                                    }
                                                }
                                                // The head is measured from the same centre. Because
                                                // this check sits inside the per-geometry loop, it
                                                // repeats for every qualifying geometry but gives
                                                // the same value each time for a given field.
                                                Vector2 Rect_To_Head = new Vector2(Player1.Rider._Head.Position.X - GameGravityFields[i].rect.X, Player1.Rider._Head.Position.Y - GameGravityFields[i].rect.Y);
                                                Vector2 Head_Dist = new Vector2(MathHelper.Distance(GameGravityFields[i].rect.X, Player1.Rider._Head.Position.X), MathHelper.Distance(GameGravityFields[i].rect.Y, Player1.Rider._Head.Position.Y));

                                                if (GameGravityFields[i].RotateCam == true && Head_Dist.Length() < GameGravityFields[i].rect.Width / 2f)
                                                {
                                                    // Round-field tilt is assigned, not added, so the
                                                    // last qualifying field wins. It is atan2 of the
                                                    // head offset plus π/2: a head offset of (0, −100)
                                                    // gives −π/2 + π/2 = 0, and (0, 100) gives π.
                                                    Cam_Tilt = (float)Math.Atan2(Rect_To_Head.Y, Rect_To_Head.X) + MathHelper.PiOver2;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }

                    // This runs every frame, so when no field applies, Cam_Tilt stays 0 and the camera
                    // eases back toward upright.
                    camera.RotateTo(0.1f, Cam_Tilt);

                    // Teleport is called on every frame that the frame body's integer position
                    // lies inside a teleporter's rectangle, with teleporters checked in index
                    // order.
                    for (int i = 0; i < TeleporterPointer; i++)
                    {
                        if (GameTeleporters[i] != null && GameTeleporters[i].Rect.Contains(new Point((int)Player1.Frame_body.Position.X, (int)Player1.Frame_body.Position.Y)))
                        {
                            GameTeleporters[i].Teleport();
                        }
                    }

                    // Escape opens the menu on a fresh press, while gamepad Start needs to be
                    // pressed now and released last frame. The inner test also requires LastPad1
                    // Start to be released when Escape is used. The menu never opens while the
                    // tutorial is showing, and it always opens at option 0.
                    if ((kb.IsKeyDown(Keys.Escape) == true && lastkb.IsKeyUp(Keys.Escape) == true) || Pad1.Buttons.Start == ButtonState.Pressed)
                    {
                        if (LastPad1.Buttons.Start == ButtonState.Released && _Showing_Tutorial == false)
                        {
                            InGameMenu = true;
                            InGameMenuOpt = 0;
                        }
                    }
                    // After an exit is confirmed, the current and previous input snapshots are
                    // made equal, with the gamepad state taken from the message box. This stops
                    // the confirming press from being seen as a new press on the next frame.
                    if (MessageBoxHander.Confirm == true && exitgame == true)
                    {
                        GameMode = false; Player1._Off_Bike = false;
                        Soundsystem.setmode("menu");
                        exitgame = false;
                        kb = Keyboard.GetState();
                        Pad1 = MessageBoxHander.pad;
                        lastkb = kb;
                        LastPad1 = Pad1;
                        Menus.SaveSoon = true;
                    }

                    // A confirmed restart clears distance, timer and score and reloads the level
                    // start. Copying Pad1 into LastPad1 keeps the confirming press from counting
                    // again.
                    if (MessageBoxHander.Confirm == true && restart == true)
                    {
                        GameMode_Distance = 0; Game_Time_Trial_Mode_Timer = TimeSpan.Zero; LoadLevelStart(true); Player1.Score = 0; restart = false;
                        Pad1 = MessageBoxHander.pad;
                        LastPad1 = Pad1;
                    }
                    // Cancel drops whichever request was pending, so a later Confirm does not act
                    // on a stale exit or restart.
                    if (MessageBoxHander.Cancel == true)
                    {
                        exitgame = false;
                        restart = false;
                    }
                    if (_Showing_Tutorial == false)
                    {
                        // Outside long-jump mode, a run starts (the frame stops being static) on
                        // any of these inputs: a fresh Up press, the right trigger at 0.2 or more,
                        // Back held, or B held. Preset 2 also accepts A held, and preset 3 repeats
                        // the trigger test.
                        if (GameMode_LongJump == false)
                        {
                            if ((kb.IsKeyDown(Keys.Up) == true && lastkb.IsKeyUp(Keys.Up) == true) || Pad1.Triggers.Right >= 0.2 || kb.IsKeyDown(Keys.Back) == true|| Pad1.Buttons.B == ButtonState.Pressed)
                            {
                                Player1.Frame_body.IsStatic = false;
                            }
                            if (CurrentPlayerPreset == 2)
                            {
                                if (Pad1.Buttons.A == ButtonState.Pressed)
                                {
                                    Player1.Frame_body.IsStatic = false;
                                }
                            }
                            if (CurrentPlayerPreset == 3)
                            {
                                if (Pad1.Triggers.Right >= 0.2f)
                                {
                                    Player1.Frame_body.IsStatic = false;
                                }
                            }
                        }

                        // Operator grouping makes keyboard A act while held, but gamepad A only on
                        // its press edge. When off the bike this resets the world to its stored
                        // start state. Objects go back to GameObjectPos with zero motion and take
                        // GameObjectGameActivated as their enabled flag. Switches go back to
                        // GameSwitchsActiveated and fields to GameGravityFieldsOn, and all regions
                        // and particle triggers are cleared.
                        if (kb.IsKeyDown(Keys.A) == true || Pad1.Buttons.A == ButtonState.Pressed && LastPad1.Buttons.A == ButtonState.Released)
                        {
                            if (Player1._Off_Bike == true)
                            {
                                GameMode_Distance = 0;
                                Player1.Frame_body.Rotation = 0;
                                for (int i = 0; i < ObjectPointer; i++)
                                {
                                    if (GameObjects[i] != null)
                                    {
                                        GameObjects[i].body.ResetDynamics();
                                        GameObjects[i].body.Position = GameObjectPos[i];
                                        GameObjects[i].body.Rotation = 0;
                                        GameObjects[i].body.LinearVelocity = Vector2.Zero;
                                        GameObjects[i].body.AngularVelocity = 0;
                                        GameObjects[i].body.Enabled = GameObjectGameActivated[i];
                                    }
                                }
                                for (int i = 0; i < SwitchPointer; i++)
                                {
                                    if (GameSwitchs[i] != null)
                                    {
                                        GameSwitchs[i].Activated = GameSwitchsActiveated[i];
                                        GameSwitchs[i].LastState = GameSwitchs[i].Activated;
                                        GameSwitchs[i].Reset();
                                    }
                                }

                                for (int i = 0; i < gravityfieldpointer; i++)
                                {
                                    if (GameGravityFields[i] != null)
                                    {
                                        GameGravityFields[i].on = GameGravityFieldsOn[i];
                                    }
                                }
                                for (int i = 0; i < RegionPointer; i++)
                                {
                                    if (GameRegions[i] != null)
                                    {
                                        GameRegions[i].Activated = false;
                                    }
                                }
                                for (int i = 0; i < ParticalTriggerPointer; i++)
                                {
                                    if (GameParticalTrigger[i] != null)
                                    {
                                        GameParticalTrigger[i].Activated = false;
                                    }
                                }

                                // The player ends back on the bike with Alive false. The same
                                // reset sequence is repeated below for R/Back during a run, so
                                // both copies need the same changes.
                                Player1._Off_Bike = false;
                                Player1.Alive = false;
                                InGameMenu = false;
                            }
                        }

                        // Exiting needs _Off_Bike_Timer above 800 as well as a fresh X press while
                        // off the bike.
                        if (Player1._Off_Bike_Timer > 800)
                        {
                            if ((kb.IsKeyDown(Keys.X) == true && lastkb.IsKeyUp(Keys.X) == true) || Pad1.Buttons.X == ButtonState.Pressed && LastPad1.Buttons.X == ButtonState.Released)
                            {
                                if (Player1._Off_Bike == true)
                                {
                                    // Copying the current snapshots into the previous ones marks
                                    // this press as already handled, so it does not fire again
                                    // next frame.
                                    LastPad1 = Pad1;
                                    lastkb = kb;
                                    if (MessageBoxHander.Is_Showing_Msg == false)
                                    {
                                        // Tokens picked up in this run are compared with the count
                                        // already stored for the level. If the run has more, the
                                        // player is asked to confirm, and exitgame records the
                                        // request for the Confirm handling above. Otherwise the
                                        // level is left at once and a save is scheduled.
                                        int Token_Collected = Menus.TokenHandler.GetNumberOfCollectedTokens(Menus.CurrentLevel);

                                        int Token_Collected_Ingame = 0;
                                        for (int i = 0; i < tokenpointer; i++)
                                        {
                                            if (GameTokens[i].Collected == true)
                                            {
                                                Token_Collected_Ingame += 1;
                                            }
                                        }

                                        if (Token_Collected_Ingame > Token_Collected)
                                        {
                                            MessageBoxHander.NewMsgConfirm("Exit?", "You will loose any tokens", "that you have collected!", "do you want to exit the level?");
                                            exitgame = true;
                                        }
                                        else
                                        {
                                            GameMode = false;
                                            Soundsystem.setmode("menu");
                                            Menus.SaveSoon = true;
                                        }
                                    }
                                }
                            }
                        }

                        // Restarting while off the bike uses the same token check, but asks for
                        // confirmation only when a checkpoint start location has been set (not
                        // Vector2.Zero). Otherwise it resets distance and timer and reloads the
                        // start directly. A keyboard Y press here also toggles the first ghost
                        // further down.
                        if ((kb.IsKeyDown(Keys.Y) == true && lastkb.IsKeyUp(Keys.Y) == true) || Pad1.Buttons.Y == ButtonState.Pressed && LastPad1.Buttons.Y == ButtonState.Released)
                        {
                            if (Player1._Off_Bike == true && MessageBoxHander.Is_Showing_Msg == false)
                            {
                                int Token_Collected = Menus.TokenHandler.GetNumberOfCollectedTokens(Menus.CurrentLevel);

                                int Token_Collected_Ingame = 0;
                                for (int i = 0; i < tokenpointer; i++)
                                {
                                    if (GameTokens[i].Collected == true)
                                    {
                                        Token_Collected_Ingame += 1;
                                    }
                                }

                                if (Token_Collected_Ingame > Token_Collected && CheckPointStartLoc != Vector2.Zero)
                                {
                                    MessageBoxHander.NewMsgConfirm("Restart?", "You will loose any tokens", "that you have collected!", "do you want to restart?");
                                    restart = true;
                                }
                                else
                                {
                                    GameMode_Distance = 0; Game_Time_Trial_Mode_Timer = TimeSpan.Zero; LoadLevelStart(true);
                                }
                            }
                        }
                        // Riding input runs only once the run has started and the rider is on the
                        // bike. Down brakes, the preset maps the other controls, and R or gamepad
                        // Back resets the world in the same way as the A path above.
                        if (Player1.Frame_body.IsStatic == false && Player1._Off_Bike == false)
                        {
                            if (kb.IsKeyDown(Keys.Down))
                            {
                                Player1.Break(1);
                            }
                            ControlesPresset.ProccessPlayerInput(CurrentPlayerPreset);
                            if ((kb.IsKeyDown(Keys.R) == true && lastkb.IsKeyUp(Keys.R) == true) || Pad1.Buttons.Back == ButtonState.Pressed && LastPad1.Buttons.Back == ButtonState.Released)
                            {
                                GameMode_Distance = 0;
                                GameMode_Distance = 0;
                                Player1.Frame_body.Rotation = 0;
                                for (int i = 0; i < ObjectPointer; i++)
                                {
                                    if (GameObjects[i] != null)
                                    {
                                        GameObjects[i].body.ResetDynamics();
                                        GameObjects[i].body.Position = GameObjectPos[i];
                                        GameObjects[i].body.Rotation = 0;
                                        GameObjects[i].body.LinearVelocity = Vector2.Zero;
                                        GameObjects[i].body.AngularVelocity = 0;
                                        GameObjects[i].body.Enabled = GameObjectGameActivated[i];
                                    }
                                }
                                for (int i = 0; i < SwitchPointer; i++)
                                {
                                    if (GameSwitchs[i] != null)
                                    {
                                        GameSwitchs[i].Activated = GameSwitchsActiveated[i];
                                        GameSwitchs[i].LastState = GameSwitchs[i].Activated;
                                        GameSwitchs[i].Reset();
                                    }
                                }

                                for (int i = 0; i < gravityfieldpointer; i++)
                                {
                                    if (GameGravityFields[i] != null)
                                    {
                                        GameGravityFields[i].on = GameGravityFieldsOn[i];
                                    }
                                }
                                for (int i = 0; i < RegionPointer; i++)
                                {
                                    if (GameRegions[i] != null)
                                    {
                                        GameRegions[i].Activated = false;
                                    }
                                }
                                for (int i = 0; i < ParticalTriggerPointer; i++)
                                {
                                    if (GameParticalTrigger[i] != null)
                                    {
                                        GameParticalTrigger[i].Activated = false;
                                    }
                                }

                                Player1._Off_Bike = false;
                                Player1.Alive = false;
                                InGameMenu = false;
                            }
                        }
                        // While the frame is static, both wheels' spin is cleared every frame, so
                        // the bike waits in place until the run starts.
                        if (Player1.Frame_body.IsStatic == true)
                        {
                            Player1.Wheel1_body.AngularVelocity = 0;
                            Player1.Wheel2_body.AngularVelocity = 0;
                        }
                    }
                    // Off the bike the camera follows the torso. The view offset is rotated by the
                    // camera's rotation so that it stays along the tilted vertical.
                    if (Player1._Off_Bike)
                    {
                        camera.Update(Player1.Rider._Torso_Body.Position + Vector2.Transform(new Vector2(0, viewoffset), Matrix.CreateRotationZ(camera.Rotation)));
                    }
                    else
                    {
                        // On the bike the camera leads by recent velocity. The queue keeps at most
                        // 80 half-velocity samples, and the average weights X by 4 and Y by 2,
                        // which gives twice the average velocity in X and once in Y. Example: a
                        // steady velocity of (100, 50) gives samples of (50, 25) and a lead of
                        // (200, 50). The count is at least 1 when dividing, because a sample is
                        // enqueued first.
                        ActiveCamSmothStep.Enqueue(Player1.Frame_body.LinearVelocity / 2);
                        if (ActiveCamSmothStep.Count > 80)
                        {
                            ActiveCamSmothStep.Dequeue();
                        }

                        Vector2 VelocityLead = Vector2.Zero;
                        foreach (Vector2 v in ActiveCamSmothStep)
                        {
                            VelocityLead.X += v.X * 4;
                            VelocityLead.Y += v.Y * 2;
                        }
                        VelocityLead /= ActiveCamSmothStep.Count;

                        // With ActiveCam off the camera follows without any lead. Ball mode also
                        // shifts the target 150 units in +Y.
                        if (ActiveCam == true)
                        {
                            if (GameMode_Ball == true)
                            {
                                camera.Update(Player1.Frame_body.Position + new Vector2(0, 150) + VelocityLead + Vector2.Transform(new Vector2(0, viewoffset), Matrix.CreateRotationZ(camera.Rotation)));
                            }
                            else
                            {
                                camera.Update(Player1.Frame_body.Position + VelocityLead + Vector2.Transform(new Vector2(0, viewoffset), Matrix.CreateRotationZ(camera.Rotation)));
                            }
                        }
                        else
                        {
                            camera.Update(Player1.Frame_body.Position + Vector2.Transform(new Vector2(0, viewoffset), Matrix.CreateRotationZ(camera.Rotation)));
                        }
                    }

                    // Ghost visibility toggles on fresh presses: T or the right shoulder for the
                    // personal-best ghost, and Y or the left shoulder for the first ghost.
                    if ((kb.IsKeyDown(Keys.T) == true && lastkb.IsKeyUp(Keys.T) == true) || Pad1.Buttons.RightShoulder == ButtonState.Pressed && LastPad1.Buttons.RightShoulder == ButtonState.Released)
                    {
                        GhostLevelData.ShowPbGhots = !GhostLevelData.ShowPbGhots;
                    }

                    if ((kb.IsKeyDown(Keys.Y) == true && lastkb.IsKeyUp(Keys.Y) == true) || Pad1.Buttons.LeftShoulder == ButtonState.Pressed && LastPad1.Buttons.LeftShoulder == ButtonState.Released)
                    {
                        GhostLevelData.ShowFirstGhost = !GhostLevelData.ShowFirstGhost;
                    }

                    // The per-object updates run after input and camera, in this order. The player
                    // goes first, then the switches, which get the object and field arrays by
                    // reference. Next come moving or rotating objects that are dynamic and
                    // enabled, then regions that contain the frame or torso once the run has
                    // started, and last GameSolders and rolling stones.
                    Player1.update(ref time);
                    for (int i = 0; i < SwitchPointer; i++)
                    {
                        if (GameSwitchs[i] != null)
                        {
                            GameSwitchs[i].Update(ref time, ref GameObjects, ref GameGravityFields);
                        }
                    }
                    for (int i = 0; i < ObjectPointer; i++)
                    {
                        if (GameObjects[i] != null && GameObjects[i].body.IsStatic == false && GameObjects[i].body.Enabled == true)
                        {
                            if (GameObjects[i]._Is_Moving_Platform == true || GameObjects[i].IsRotating == true)
                            {
                                GameObjects[i].Update(ref time);
                            }
                        }
                    }

                    for (int i = 0; i < RegionPointer; i++)
                    {
                        if (GameRegions[i] != null && Player1.Frame_body.IsStatic == false)
                        {
                            if (GameRegions[i].Rect.Contains((int)Player1.Frame_body.Position.X, (int)Player1.Frame_body.Position.Y) ||
                                GameRegions[i].Rect.Contains((int)Player1.Rider._Torso_Body.Position.X, (int)Player1.Rider._Torso_Body.Position.Y))
                            {
                                GameRegions[i].Check(ref time);
                            }
                        }
                    }

                    for (int i = 0; i < SolderPointer; i++)
                    {
                        if (GameSolders[i] != null)
                        {
                            GameSolders[i].Update(ref time);
                        }
                    }
                    for (int i = 0; i < rollingstonepointer; i++)
                        if (GameRollingStones[i] != null)
                            GameRollingStones[i].Update();
                }
            }
            else{ UpdateGameMenu(ref time); }
        }
    }
}
