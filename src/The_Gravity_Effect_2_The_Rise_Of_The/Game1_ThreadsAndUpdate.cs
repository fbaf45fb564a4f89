/*
 * Runs each frame of the game and hands follow-up work to two worker loops. Update reads input and
 * derives _Can_Operate from the pending save, load and checkpoint flags. It then runs menu or
 * gameplay logic and the Farseer physics step, builds the camera matrix, stores GloableTimeSpan
 * and signals PhysicsStartThread and NetworkStartThread. PhysicsThread advances particle emitters
 * and carries out level save, load and checkpoint requests, while NetworkThread handles the
 * storage device, score submission and profile loading and saving. The game thread and the loops
 * share state through fields: request flags are raised elsewhere, and the worker clears each one
 * after trying it.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using System.Threading;
using System.IO;
using System.Xml.Serialization;
using BelreRo.Networking;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;
using The_Gravity_Effect_2_The_Rise_Of_The;
namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        ///
        ///Thread Land
        ///
        public void PhysicsThread()
        {
            
            // Loops forever, and each pass begins only when WaitOne returns after Update has
            // signalled PhysicsStartThread, so the work below uses the GloableTimeSpan stored by
            // that Update.
            while (true)
            {
                PhysicsStartThread.WaitOne();
                //particals
                ForceEmitter.Update((float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                // The shared emitters take only the last frame's elapsed seconds, e.g. about
                // 0.0167 at 60 frames per second, and they advance even while the in-game menu is
                // open.
                BuildEmiters.ExsplotionEmitter.Update((float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                BuildEmiters.FlameEmitter.Update((float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                BuildEmiters.DustCloudEmitter.Update((float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                SnowEffect.Update((float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                BuildEmiters.DustEmitter.Update((float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                BuildEmiters.RockEmitter.Update((float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);


                // Everything in this block is skipped while the in-game menu is open, which
                // freezes the level's triggered effects along with gameplay.
                if (!InGameMenu)
                {
                    if (GameMode)
                    {
                        // Only slots below ParticalTriggerPointer are scanned; null slots inside
                        // that range are allowed and skipped.
                        for (int i = 0; i < ParticalTriggerPointer; i++)
                        {
                            if (GameParticalTrigger[i] != null)
                            {
                                // Triggers with Partical_Id 4 bypass both the visibility test and
                                // the player check, so they fire on every pass in game mode
                                // outside the in-game menu.
                                if (GameParticalTrigger[i].Partical_Id != 4)
                                {
                                    // The trigger area is shifted by the camera position and must
                                    // overlap a fixed rectangle; triggers outside it are skipped
                                    // before the player check is made.
                                    if (!new Rectangle(-2600, -2300, 4280, 3400).Intersects(new Rectangle(GameParticalTrigger[i].Area.X - (int)camera.pos.X, GameParticalTrigger[i].Area.Y - (int)camera.pos.Y, GameParticalTrigger[i].Area.Width, GameParticalTrigger[i].Area.Height))) continue;
                                    // Check is given the player's frame body position, and the
                                    // effect fires only when it returns true.
                                    if (!GameParticalTrigger[i].Check(Player1.Frame_body.Position)) continue;
                                }
                                // On_Collision triggers also play the explosion sound each time
                                // they fire.
                                if (GameParticalTrigger[i].On_Collision)
                                {
                                    Soundsystem.EffectSystem.PlayExplotion();
                                }
                                // Partical_Id is used directly as an index into
                                // ParticalEffectClass.Effects, so every id a trigger carries must
                                // be a valid index in that list.
                                ParticalEffectClass.Effects[GameParticalTrigger[i].Partical_Id].Effect.Trigger(GameParticalTrigger[i].GetCenter);
                            }
                        }
                    }
                    
                    // Every registered effect is advanced once per pass, whether or not it was
                    // triggered this pass.
                    for (int i = 0; i < ParticalEffectClass.Effects.Count; i++)
                    {
                        ParticalEffectClass.Effects[i].Effect.Update((float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                    }
                }
                //menu particles
                CheckPointEmitter.Update((float)GloableTimeSpan.TotalGameTime.TotalSeconds, (float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                // The menu emitters and the gravity field emitters take total game time as well as
                // elapsed time, and they run whether a game, a menu or the in-game menu is active.
                Emitter_Get_Token.Update((float)GloableTimeSpan.TotalGameTime.TotalSeconds, (float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                // Iterates MaxGravityFieldEmitters entries, so GravityFieldEmiters must hold at
                // least that many emitters that are not null.
                for (int i = 0; i < MaxGravityFieldEmitters; i++)
                {
                    BuildEmiters.GravityFieldEmiters[i].Update((float)GloableTimeSpan.TotalGameTime.TotalSeconds, (float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                }

                // The map save runs here on the worker. _Thread_Phyiscs_Prossesing_Save stays true
                // while it runs, which keeps Update's _Can_Operate true and holds back menu and
                // gameplay code until it ends.
                if (_Thread_Physics_SaveMapRequest == true)
                {
                    try
                    {
                        _Thread_Phyiscs_Prossesing_Save = true;
                        LevelSavingLoading.SaveLevel(_Thread_Physics_SavePath, DeviceHander.MainDevice);
                    }
                    catch
                    {
                        // Any exception from SaveLevel becomes a message box; the request is still
                        // cleared below, so a failed save is not retried.
                        MessageBoxHander.NewMsg("Error", "There was an error saving data.", "Please ensure that the storage ", "device is connected properly.");

                    }
                    _Thread_Phyiscs_Prossesing_Save = false;
                    _Thread_Physics_SaveMapRequest = false;
                }
                // _Can_Load is set by Update only on a frame in which no request or processing
                // flag was raised, so a map load waits for at least one such frame.
                if (_Can_Load == true)
                {
                    #region ifin things tho
                    if (_Thread_Physics_LoadMapRequest == true)
                    {
                        try
                        {

                            _Thread_Phyiscs_Prossesing_Load = true;
                            // After the level loads, the player is re-enabled, turned upright and
                            // moved to Player1StartLoc, a level-start snapshot is taken with
                            // CreateLevelStartData(false), and the run timer restarts at zero.
                            LevelSavingLoading.LoadLevel(_Thread_Physics_SavePath, DeviceHander.MainDevice);

                            Player1.Frame_body.Enabled = true;
                            Player1.Frame_body.Rotation = 0.0f;
                            Player1.Reset(Player1StartLoc);
                            CreateLevelStartData(false);
                            CurrentTimeRun = TimeSpan.Zero;
                        }
                        catch (Exception)
                        {
                            MessageBoxHander.NewMsg("Error", "There was an error loading data.", "Please ensure that the storage ", "device is connected properly.");
                        }
                        // _Can_Load and the request are cleared even when the load fails, so
                        // nothing is loaded again until a new request and another idle frame.
                        _Can_Load = false;
                        _Thread_Phyiscs_Prossesing_Load = false;
                        _Thread_Physics_LoadMapRequest = false;
                    }
                    // The four checkpoint requests run in this order, both creates before both
                    // loads, whether or not _Can_Load is set; only the map load depends on it. If
                    // a create and a load are raised together, the snapshot is taken first.
                    if (_Thread_CreateCheckPoint)
                    {
                        CreateCheckPointData();
                    }
                    if (_Thread_CreateLevelStart)
                    {
                        CreateLevelStartData(true);
                    }
                    if (_Thread_LoadCheckPoint)
                    {
                        LoadCheckPointData();
                    }
                    if (_Thread_LoadLevelStart)
                    {
                        LoadLevelStartData();
                    }
                }
                else
                {
                    // Same four requests in the same order, handled here when no map load may
                    // start yet.
                    if (_Thread_CreateCheckPoint)
                    {
                        CreateCheckPointData();
                    }
                    if (_Thread_CreateLevelStart)
                    {
                        CreateLevelStartData(true);
                    }
                    if (_Thread_LoadCheckPoint)
                    {
                        LoadCheckPointData();
                    }
                    if (_Thread_LoadLevelStart)
                    {
                        LoadLevelStartData();
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Blocks on NetworkStartThread at the top of each pass. It then handles, in order, the
        /// storage device, a pending score submission, a profile load, a profile save and the
        /// global score table.
        /// </summary>
        public void NetworkThread()
        {
            while (true)
            {
                NetworkStartThread.WaitOne();
                // Indexing SignedInGamers by the profile's controller gives null when no gamer is
                // signed in on that controller, and device handling is then skipped for this pass.
                if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler]!=null)
                {
                    // The device is polled only on menus other than the splash screen, or during a
                    // game while the in-game menu is open.
                    if (((Menus.CurrentMenu != "splashscreen" && GameMode == false) || InGameMenu == true))
                    {
                        // getdevice is called while GotDevice is 0, and DeviceHander.Update runs
                        // on every qualifying pass, including the one that just asked for the
                        // device.
                        if (DeviceHander.GotDevice == 0)
                        {
                            DeviceHander.getdevice(ref GloableTimeSpan, ProfileOne.Controler);
                        }
                        DeviceHander.Update(ProfileOne.Controler, ref GloableTimeSpan);
                    }
                }
                #region add network score
                // The score request is cleared at the end whether or not a gamer was found, so a
                // score requested with no signed-in gamer is dropped.
                if (_Req_Add_Score)
                {
                    if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers.Count > 0)
                    {
                        // Each check must pass in turn; the Live check only chooses which
                        // Add_Score overload is called.
                        if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler] != null)
                        {
                            if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].Gamertag != null)
                            {
                                if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].IsSignedInToLive)
                                {
                                    // The score goes to float without passing through int, so a
                                    // time over about 214 seconds in ticks does not wrap; the
                                    // version without the Live flag is used for a gamer signed in
                                    // to Live.
                                    GloableScores.Add_Score(Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].Gamertag
                                        , (float)_Req_Score_To_Add, _Req_thecurrentlevel);
                                }
                                else
                                {
                                    GloableScores.Add_Score(Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].Gamertag
                                        , (float)_Req_Score_To_Add, _Req_thecurrentlevel, false);
                                }
                                // The level's collection is created after Add_Score if it is still
                                // missing, so the sort setting below always has a collection to
                                // act on.
                                if (GloableScores.Levels.ContainsKey(_Req_thecurrentlevel) == false)
                                {
                                    GloableScores.Levels.Add(_Req_thecurrentlevel, new LevelScoreCollection());
                                }
                                // These levels rank by descending score, and every other level
                                // keeps the collection's default sort.
                                if (_Req_thecurrentlevel == "coin dash" || _Req_thecurrentlevel == "flip" || _Req_thecurrentlevel == "long jump"
                                    || _Req_thecurrentlevel == "rotator" || _Req_thecurrentlevel == "wheely")
                                {
                                    GloableScores.Levels[_Req_thecurrentlevel].SortBy = Sort_By_Category.Score_Descending;
                                }

                            }
                        }
                    }
                    _Req_Add_Score = false;
                }
                #endregion
                #region load profile
                // A profile load waits until a gamer is signed in and GotDevice reaches 2. loadreq
                // stays set until then, so the load is tried again on later passes.
                if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler] != null)
                {
                    if (loadreq == true)
                    {
                        if (DeviceHander.GotDevice == 2)
                        {
                            try
                            {
                                // The profile file name is the gamertag followed by "v21.sav", the
                                // same name the save below writes.
                                ProflieSaving.Load(Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].Gamertag.ToString() + "v21.sav", DeviceHander.MainDevice);

                                // The token total is read after the profile loads. For bikes 2 to
                                // 9 the eighth argument is a fraction of that total, cast to byte
                                // and truncated: with 100 tokens bike 5 gets 50, and 30 × 0.13 =
                                // 3.9 gives bike 2 a value of 3. Bikes 0 and 1 use the fixed
                                // values 0 and 4.
                                int totaltokens = Menus.TokenHandler.GetNumberOfTokens();
                                _BikeSet[0] = new BikeSetClasses(0, 700000, 0.00f, 90f, 23000f, 1.00f, 10, 0, 0);
                                _BikeSet[1] = new BikeSetClasses(1200, 400000, 1.3f, 150, 18000, 1.0f, 18, 4, 1);
                                _BikeSet[2] = new BikeSetClasses(1300, 1000000, 1.3f, 95, 26000, 1.00f, 26, (byte)(totaltokens * 0.13f), 2);
                                _BikeSet[3] = new BikeSetClasses(1600, 700000, 1.5f, 130, 19000, 1.0f, 16, (byte)(totaltokens * 0.26f), 3);
                                _BikeSet[4] = new BikeSetClasses(1600, 800000, 1.5f, 110, 19000, 1.00f, 20, (byte)(totaltokens * 0.39f), 4);
                                _BikeSet[5] = new BikeSetClasses(1400, 900000, 1.5f, 115, 23000, 1.00f, 20, (byte)(totaltokens * 0.5f), 0);
                                _BikeSet[6] = new BikeSetClasses(2800, 600000, 2.10f, 175, 19000, 1.0f, 21, (byte)(totaltokens * 0.63f), 1);
                                _BikeSet[7] = new BikeSetClasses(1900, 1400000, 1.80f, 107, 30000, 1.00f, 32, (byte)(totaltokens * 0.76f), 2);
                                _BikeSet[8] = new BikeSetClasses(2200, 800000, 1.8f, 155, 22000, 1.0f, 18, (byte)(totaltokens * 0.88f), 3);
                                _BikeSet[9] = new BikeSetClasses(2200, 1000000, 1.9f, 135, 25000, 1.0f, 26, (byte)(totaltokens * 0.95), 4);
                                // Collecting every token raises four stats of each bike below
                                // _Max_Bikes. For example, a _Boost_Length of 20 becomes 22 and a
                                // _Grip of 1.0 becomes 1.1.
                                if (Menus.TokenHandler.GetNumberOfCollectedTokens() == Menus.TokenHandler.GetNumberOfTokens())
                                {
                                    for (int i = 0; i < _Max_Bikes; i++)
                                    {
                                        _BikeSet[i]._Acceleration *= 1.05f;
                                        _BikeSet[i]._Boost_Length *= 1.1f;
                                        _BikeSet[i]._Boost_Power *= 1.02f;
                                        _BikeSet[i]._Grip *= 1.1f;
                                    }
                                }
                            }
                            catch
                            {
                                // The message shown depends on whether the device is still
                                // connected; with no device at all, nothing is shown.
                                if (DeviceHander.MainDevice != null)
                                {
                                    if (DeviceHander.MainDevice.IsConnected)
                                        MessageBoxHander.NewMsg("Error", "There was an error loading.", "Some data my not have ", "loaded correctly.");
                                    else
                                        MessageBoxHander.NewMsg("Error", "Storage Device Removed!", "Saving and loading disabled.");
                                }

                            }
                            // loadreq is cleared after any attempt, including one that threw, so a
                            // failed load is not retried automatically.
                            loadreq = false;
                        }
                    }
                }
                #endregion
                #region save profile
                // SaveSoon is cleared after this block whether or not the save could run. A save
                // requested while GotDevice is not 2, the device is missing or unplugged, or the
                // profile is signed out is therefore dropped.
                if (Menus.SaveSoon)
                {
                    if (DeviceHander.GotDevice == 2)
                    {
                        if (DeviceHander.MainDevice != null)
                        {
                            if (DeviceHander.MainDevice.IsConnected)
                            {
                                if (ProfileOne.IsSigedIn)
                                {
                                    try
                                    {
                                        // The second argument to Save is true here, and the file
                                        // name matches the one used for loading.
                                        ProflieSaving.Save(Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].Gamertag.ToString() + "v21.sav", true, DeviceHander.MainDevice);
                                    }
                                    catch
                                    {
                                        if (DeviceHander.MainDevice != null)
                                        {
                                            if (DeviceHander.MainDevice.IsConnected)
                                                MessageBoxHander.NewMsg("Error", "There was an error saving.");
                                            else
                                                MessageBoxHander.NewMsg("Error", "Storage Device Removed!", "Saving and loading disabled.");
                                        }
                                    }
                                }
                            }
                        }
                    }
                    Menus.SaveSoon = false;
                }
                #endregion
                #region global
                // Score table upkeep runs on every menu except splashscreen, mainmenu and options,
                // and this includes time spent in a game.
                if (Menus.CurrentMenu != "splashscreen")
                {
                    if (Menus.CurrentMenu != "mainmenu")
                    {
                        if (Menus.CurrentMenu != "options")
                        {
                            if (_Create_Fake_Scores == true)
                            {
                                _Create_Fake_Scores = false;
                            }
                            // The controller and storage device are assigned on every pass before
                            // Update, and Update receives the elapsed milliseconds.
                            GloableScores.ControlingPlayer = ProfileOne.Controler;
                            GloableScores.HardDisk = DeviceHander.MainDevice;
                            GloableScores.Update((float)GloableTimeSpan.ElapsedGameTime.TotalMilliseconds);
                            // When the table reports freshly loaded default scores, the flag is
                            // consumed here and ResetScoreBoard makes the player's personal bests
                            // be added again below.
                            if (GloableScores.DefaltScoresLoaded == true)
                            {
                                ResetScoreBoard = true;
                                GloableScores.DefaltScoresLoaded = false;
                            }
                            if (ResetScoreBoard == true)
                            {
                                foreach (PersonalBestTimeClass PB in Menus.MedalHandler.Pb)
                                {
                                    // Personal bests with LvlTime 0 are skipped. For example, a
                                    // LvlTime of 61234 on a time level becomes 612,340,000 ticks
                                    // at 10,000 ticks per millisecond.
                                    if (PB.LvlTime != 0)
                                    {
                                        // Time levels store milliseconds, turned into ticks before
                                        // being added; the score levels listed here add LvlTime
                                        // directly.
                                        if (PB.Name != "coin dash" && PB.Name != "flip" && PB.Name != "long jump"
                                            && PB.Name != "wheely")
                                        {
                                            GloableScores.Add_Score(Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].Gamertag, (float)new TimeSpan(0, 0, 0, 0, (int)PB.LvlTime).Ticks, PB.Name);
                                        }
                                        else
                                        {
                                            GloableScores.Add_Score(Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].Gamertag, (float)(int)PB.LvlTime, PB.Name);
                                        }
                                    }
                                }
                                // Cleared after one pass, so the personal bests are added once per
                                // reset.
                                ResetScoreBoard = false;
                            }
                        }
                    }
                }
                #endregion
            }
        }
        /// <summary>
        /// A function to ease the creation of a rectangle with the size of a texture
        /// </summary>
        private Rectangle GetRect(Vector2 pos, Texture2D tx)
        {
            // The position is truncated toward zero, so (10.7, 3.2) gives a rectangle at (10, 3)
            // with the texture's width and height.
            return new Rectangle((int)pos.X, (int)pos.Y, tx.Width, tx.Height);
        }
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // All game logic and both worker signals are skipped while content is loading, but
            // base.Update still runs every frame.
            if (LoadingContent == false)
            {
                // Input is read only when no message box or guide is showing. Otherwise kb and
                // Pad1 keep the previous frame's state, and the message box reads the controller
                // instead.
                if (MessageBoxHander.Is_Showing_Msg == false && Guide.IsVisible == false)
                {
                    kb = Keyboard.GetState();
                    if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers.Count > 0)
                    {
                        if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler] != null)
                        {
                            if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].Gamertag == "TesterAlpha" || Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].Gamertag.ToLower() == "testerbeta")
                            {
                                //debug line
                                kb = Keyboard.GetState();
                            }
                        }
                    }
                    Pad1 = GamePad.GetState(ProfileOne.Controler);
                }
                else
                {
                    MessageBoxHander.Update(ProfileOne.Controler);
                    if (GameMode)
                    {
                        if (ActiveCam)
                        {
                            // The camera follows the player here only while a message or the guide
                            // is showing. With ActiveCam it aims ahead by four times the
                            // horizontal velocity plus the vertical velocity, so a velocity of
                            // (10, -2) shifts the target by (40, -2).
                            camera.Update(Player1.Frame_body.Position + new Vector2(this.Player1.Frame_body.LinearVelocity.X * 4, this.Player1.Frame_body.LinearVelocity.Y));
                        }
                        else
                        {
                            camera.Update(Player1.Frame_body.Position);
                        }
                    }
                }
                // Stored before the workers are signalled, so their elapsed and total times refer
                // to this frame.
                GloableTimeSpan = gameTime;
                #region update the operate varible
                // _Can_Operate is true while any worker request or save or load is pending. In
                // that state the menu, gameplay, physics and matrix code below is skipped, and
                // _Can_Load is not set.
                if (_Thread_CreateCheckPoint || _Thread_CreateLevelStart
                     || _Thread_LoadCheckPoint || _Thread_LoadLevelStart
                    || _Thread_Phyiscs_Prossesing_Load || _Thread_Phyiscs_Prossesing_Save
                     || _Thread_Physics_LoadMapRequest || _Thread_Physics_SaveMapRequest)
                {
                    _Can_Operate = true;
                }
                else
                {
                    _Can_Operate = false;
                }
                #endregion
                if (_Can_Operate == false)
                {
                    #region menu code
                    ProfileOne.Update(ref gameTime);
                    Soundsystem.Update();
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsVisible == false)
                    {
                        // Holding A, N and P together toggles DebugMode, but only for a few
                        // specific gamertags. The lastkb check on P makes the toggle fire once per
                        // press rather than every frame the keys stay down.
                        if (kb.IsKeyDown(Keys.A) && kb.IsKeyDown(Keys.N) && kb.IsKeyDown(Keys.P))
                        {
                            if (lastkb.IsKeyUp(Keys.P))
                            {
                                if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler] != null)
                                {
                                    if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].Gamertag.ToLower() == "testeralpha" || Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].Gamertag.ToLower() == "testerbeta" || Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].Gamertag.ToLower() == "testergamma")
                                        DebugMode = !DebugMode;
                                }
                            }
                        }
                    }
                    // With the guide open or the pad disconnected, an active game switches to the
                    // in-game menu once _Showing_Tutorial_Number is past 6.
                    if (Guide.IsVisible == true || Pad1.IsConnected == false)
                    {
                        if (GameMode == true && _Showing_Tutorial_Number > 6)
                        {
                            InGameMenu = true;
                        }
                    }

                    if (kb.IsKeyDown(Keys.Q) && DebugMode == true)
                    {
                        // Quitting in debug mode ends the process; the workers are background threads.
                        this.Exit();
                    }
                    #endregion
                    #region gameplay code
                    if (Guide.IsVisible == false)
                    {
                        // Gameplay is also held back while the worker is saving or loading a map.
                        if (GameMode == true && _Thread_Phyiscs_Prossesing_Save == false && _Thread_Phyiscs_Prossesing_Load == false)
                        {
                            // CompletedLevel takes precedence, then Update_Sumbit_Screen; only
                            // when neither is set does normal gameplay run.
                            if (CompletedLevel == false)
                            {
                                if (Update_Sumbit_Screen == false)
                                {
                                    GameUpdate(ref gameTime);
                                }
                                else
                                {
                                    UpdateSubmitScreen();
                                }
                            }
                            else
                            {
                                UpdateCompleateLevel();
                            }
                            if (Pad1.IsConnected == false)
                            {
                                InGameMenu = true;
                            }
                        }
                    }
                    if (GameMode == true)
                    {

                        // The simulator is disabled while the in-game menu, a message box or the
                        // submit screen is showing, and its Update is still called below.
                        if (InGameMenu == true || MessageBoxHander.Is_Showing_Msg == true || Update_Sumbit_Screen)
                            physicsSimulator.Enabled = false;
                        else
                            physicsSimulator.Enabled = true;
                        if (GameMode == true)
                        {
                            // The simulator step is the elapsed milliseconds divided by a level
                            // factor. These two levels step twice with half the usual step: at
                            // 16.67 ms each call gets about 0.083, a total of 0.167, the same as
                            // the single default step of 16.67 / 100. "now thats a drop!" uses
                            // 110, about 0.152 per frame.
                            if (Menus.CurrentLevel == "dont get burnt" || Menus.CurrentLevel == "skipping stones")
                            {
                                physicsSimulator.Update((float)gameTime.ElapsedGameTime.TotalMilliseconds / 200.0f, (float)gameTime.ElapsedGameTime.TotalMilliseconds / 200.0f);
                                physicsSimulator.Update((float)gameTime.ElapsedGameTime.TotalMilliseconds / 200.0f, (float)gameTime.ElapsedGameTime.TotalMilliseconds / 200.0f);
                            }
                            else
                            {
                                if (Menus.CurrentLevel == "now thats a drop!")
                                {
                                    physicsSimulator.Update((float)gameTime.ElapsedGameTime.TotalMilliseconds / 110.0f, (float)gameTime.ElapsedGameTime.TotalMilliseconds / 110.0f);
                                }
                                else
                                {
                                    physicsSimulator.Update((float)gameTime.ElapsedGameTime.TotalMilliseconds / 100.0f, (float)gameTime.ElapsedGameTime.TotalMilliseconds / 100.0f);
                                }
                            }
                        }
                    }
                    #endregion
                    #region matrix
                    // The view matrix moves the viewport centre to the origin and shifts by
                    // -camera.pos. In game mode it then rotates, and finally it moves back and
                    // scales by Zoom. With an 800x480 viewport and camera.pos (100, 50), world
                    // point (500, 290) maps to (0, 0), then to (400, 240), the screen centre when
                    // Zoom is 1.
                    MovementMatrix = Matrix.CreateTranslation(new Vector3(-ViewPort.Width / 2, -ViewPort.Height / 2, 0));
                    MovementMatrix *= Matrix.CreateTranslation(new Vector3(-camera.pos, 0));

                    // Rotation is applied while the centre sits at the origin, so the view turns
                    // about the screen centre; outside a game the rotation is zero.
                    if (GameMode == true)
                        MovementMatrix *= Matrix.CreateRotationZ(-camera.Rotation);
                    else
                        MovementMatrix *= Matrix.CreateRotationZ(0);

                    MovementMatrix *= Matrix.CreateTranslation(new Vector3(ViewPort.Width / 2, ViewPort.Height / 2, 0));
                    // Scaling comes last, so it works about the screen's top-left corner rather
                    // than its centre.
                    MovementMatrix *= Matrix.CreateScale(new Vector3(Zoom, Zoom, 1.0f));
                    #endregion

                    #region debug menu
                    OutputHandler.Update(ref gameTime);
                    #endregion
                    // Set only on frames with no pending request, which lets PhysicsThread start a
                    // map load on its next pass.
                    _Can_Load = true;
                }
                #region level creator shortcuts
                if (DebugMode == true)
                {
                    if (kb.IsKeyDown(Keys.R) && kb.IsKeyDown(Keys.M) && kb.IsKeyDown(Keys.B))
                    {
                        if (lastkb.IsKeyUp(Keys.B))
                        {
                            if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler] != null)
                            {
                                if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].Gamertag.ToLower() == "testeralpha" || Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[ProfileOne.Controler].Gamertag.ToLower() == "testerbeta")
                                {
                                    kb = Keyboard.GetState();
                                    Pad1 = GamePad.GetState(ProfileOne.Controler);
                                }
                            }
                        }
                    }
                }
                #endregion

                // Menus are updated while a bike is being chosen, or outside a game when no load
                // is running. This happens even on frames where _Can_Operate skipped the code
                // above.
                if (Menus.SelectingBike == true || (_Thread_Phyiscs_Prossesing_Load == false && GameMode == false))
                {
                    Menus.Update(ref gameTime);
                }

                // The previous input states are kept for the edge checks next frame, such as the P
                // and B key tests.
                lastkb = kb;
                LastPad1 = Pad1;
                LastPad2 = Pad2;

                // Signalling comes last, so each worker loop runs its pass with the state this
                // frame has just set.
                PhysicsStartThread.Set();
                NetworkStartThread.Set();
            }
            base.Update(gameTime);

        }
        #region level saving and loading helpers
        /// <summary>
        /// Callback for BeginOpenContainer: storing the container and then clearing
        /// waitforcontainer releases the wait loop in GetKeyboardInput.
        /// </summary>
        public void ContainerOpened(IAsyncResult result)
        {
            LevelsContainer = DeviceHander.MainDevice.EndOpenContainer(result);
            waitforcontainer = false;
        }
        public void GetKeyboardInput(IAsyncResult result)
        {
            // A null result, as when keyboard input is cancelled, leaves everything unchanged.
            string inputText = Guide.EndShowKeyboardInput(result);

            // Cleared before validation, so the keyboard counts as closed even when the name is
            // rejected.
            IsGettingKeyboardInput = false;

            if (inputText != null)
            {
                // Accepted lengths run from one more than LevelExtention's length up to 25 more,
                // counting any extension that was typed.
                if (inputText.Length >= LevelExtention.Length + 1 && inputText.Length < LevelExtention.Length + 26)
                {
                    // The extension is appended only when the text does not already end with it;
                    // text that does is used as typed.
                    string ExtentionTest = inputText.Substring(inputText.Length - LevelExtention.Length);
                    if (ExtentionTest == LevelExtention)
                        ExtentionTest = inputText;
                    else
                        ExtentionTest = inputText + LevelExtention;
                    string illegalCharacted = "";
                    // Each character the debug font cannot draw is added with a trailing ", ",
                    // three characters per entry. The count shown below is therefore the length
                    // divided by 3, so two bad characters give 6 / 3 = 2.
                    for (int i = 0; i < ExtentionTest.Length; i++)
                    {
                        if (FontPack.DebugFont.Characters.Contains(ExtentionTest[i]) == false)
                        {
                            illegalCharacted += ExtentionTest[i] + ", ";
                            continue;
                        }
                    }

                    if (illegalCharacted.Length != 0)
                    {
                        MessageBoxHander.NewMsg("Erorr", "File name not valid", (illegalCharacted.Length / 3).ToString() + " Illegal characters found");
                    }
                    else
                    {
                        // Opening the Levels container is asynchronous; ContainerOpened stores the
                        // container and clears waitforcontainer.
                        DeviceHander.MainDevice.BeginOpenContainer("Levels", new AsyncCallback(ContainerOpened), null);
                        waitforcontainer = true;
                        // Busy-waits on the callback thread until ContainerOpened sets LevelsContainer, so LevelsContainer
                        // is always the new container by the time it is read below.
                        while (waitforcontainer == true)
                        {
                        }
                        // An existing file is not overwritten here. The container is closed and a
                        // confirmation is shown, and the full file name and the typed name are
                        // kept for handling after the player answers.
                        if (LevelsContainer.FileExists(ExtentionTest))
                        {
                            LevelsContainer.Dispose();
                            MessageBoxHander.NewMsgConfirm("File Already Exists!", "Do you wish to override?");
                            WaitForUsrPathName = ExtentionTest;
                            WaitForUsrConfermation = true;
                            UsrPathname = inputText;
                            return;
                        }
                        else
                        {
                            // The container is disposed before Save, which receives only the file
                            // name.
                            LevelsContainer.Dispose();
                            this.LevelSavingLoading.Save(ExtentionTest);
                            SaveCompleate = true;
                            // The typed text, not the name with the extension, is kept as the
                            // editor's current file name.
                            leveleditorcurrentfilename = inputText;
                        }
                    }
                }
                else
                {
                    // A rejected name gets one of two messages, chosen by whether the text is at
                    // most 4 characters long.
                    if (inputText.Length <= 4)
                        MessageBoxHander.NewMsg("Error", "You must enter a map name with more", "than 4 characters");
                    else
                        MessageBoxHander.NewMsg("Error", "You must enter a map name with less ", "than 30 characters");
                }
            }
        }


        /// <summary>
        /// Collision handler for the rolling stone. Damage is dealt only when the second geometry
        /// is tagged "player", and it scales with Difficulty, e.g. 10 at Difficulty 2. Returning
        /// true keeps the contact.
        /// </summary>
        public bool RollingStondColEvent(Geom geom1, Geom geom2, ContactList list)
        {
            if ((geom2.Tag as string) == "player") Player1.Give_Damage(5 * Difficulty, false);
            return true;
        }
        #endregion


        #region Level Complete
        /// <summary>
        /// While Enter is held, GameMode becomes false, which hands control back to the menus, and
        /// CompletedLevel is reset for the next level.
        /// </summary>
        public void UpdateCompleateLevel()
        {
            if (kb.IsKeyDown(Keys.Enter) == true)
            {
                GameMode = false;
                CompletedLevel = false;
            }
        }


        public void DrawCompleateLevel()
        {
            // Draws the title and the trial timer, formatted by BelreRo.Timespan_To_String, at
            // fixed screen positions through gameBatch as set up by the caller.
            gameBatch.DrawString(FontPack.DebugFontLarge, "Level Complete",
                new Vector2(400, 300), Color.White);
            gameBatch.DrawString(FontPack.DebugFontLarge, "Time: " + BelreRo.Timespan_To_String(Game_Time_Trial_Mode_Timer),
                new Vector2(300, 400), Color.White);
        }
        #endregion

}
}
