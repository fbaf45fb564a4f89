using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Level_Saving_And_Loading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using ProjectMercury;
using The_Gravity_Effect_2_The_Rise_Of_The;
using Xunit;
using Datuma = Level_Saving_And_Loading.Datuma;

namespace BikeGame.Tests
{
    /// <summary>
    /// Riding the placeholder level "beginning" with the pad (preset one: RT accelerates and
    /// releases the bike, LT brakes, Start pauses, Back resets): jobs 9 to 19.
    /// </summary>
    public class RidingTests
    {
        const string Level = "beginning";

        /// <summary>Job 9: the clock waits for the release, then RT drives the bike right, the
        /// clock runs, and dust comes off the rear wheel.</summary>
        [Fact]
        public void ReleasedBikeRidesRightWhileTheClockRuns()
        {
            var host = GameHost.Instance;
            Navigation.StartLevel(host, "Normal", Level);
            float startX = host.Do(g => g.Player1.Frame_body.Position.X);
            float cameraX = host.Do(g => g.camera.pos.X);
            host.Frames(10);
            Assert.Equal(TimeSpan.Zero, host.Do(g => g.Game_Time_Trial_Mode_Timer));

            Hold(host, Buttons.RightTrigger);
            try
            {
                Assert.True(host.WaitFor(g => g.Player1.Frame_body.Position.X > startX + 50, 300), "the bike did not ride right");
                TimeSpan t = host.Do(g => g.Game_Time_Trial_Mode_Timer);
                Assert.True(t > TimeSpan.Zero);
                Assert.True(host.WaitFor(g => g.Game_Time_Trial_Mode_Timer > t, 10), "the clock stopped");
                Assert.True(LiveParticles(BuildEmiters.DustCloudEmitter) > 0, "no dust behind the rear wheel");
                Assert.True(host.Do(g => g.camera.pos.X) > cameraX, "the camera did not follow the bike");
            }
            finally
            {
                Let(host, Buttons.RightTrigger);
            }
        }

        /// <summary>Job 10: the head hits a low beam, the rider comes off and a crash counts; the
        /// clock stops; A puts the bike back at the start, and so does Y after another crash.</summary>
        [Fact]
        public void HeadHitThrowsTheRiderOff_AAndYPutTheBikeBackAtTheStart()
        {
            var host = GameHost.Instance;
            Navigation.StartLevel(host, "Normal", Level);
            LoadMap(host, "beam", d => AddBeam(d, new Vector2(330, -60), 60, 40));
            Vector2 start = host.Do(g => g.Player1.Frame_body.Position);
            int crashes = host.Do(g => g.Player1._Crashes);
            int attempts = host.Do(g => g.Player1._Number_Of_Attemps);

            RideUntilThrown(host);
            Assert.Equal(crashes + 1, host.Do(g => g.Player1._Crashes));
            TimeSpan t = host.Do(g => g.Game_Time_Trial_Mode_Timer);
            host.Frames(10);
            Assert.Equal(t, host.Do(g => g.Game_Time_Trial_Mode_Timer));

            host.Press(Buttons.A);
            WaitAtStart(host);
            Assert.Equal(attempts + 1, host.Do(g => g.Player1._Number_Of_Attemps));
            Assert.True(Vector2.Distance(start, host.Do(g => g.Player1.Frame_body.Position)) < 1);

            RideUntilThrown(host);
            host.Press(Buttons.Y);
            WaitAtStart(host);
            Assert.Equal(crashes + 2, host.Do(g => g.Player1._Crashes));
            Assert.True(Vector2.Distance(start, host.Do(g => g.Player1.Frame_body.Position)) < 1);
        }

        /// <summary>A one-way beam lets the rider's head through from below: the contact it
        /// cancels reaches no other handler, so the rider stays on the bike.</summary>
        [Fact]
        public void OneWayBeamCrossedFromBelowLeavesTheRiderOnTheBike()
        {
            var host = GameHost.Instance;
            Navigation.StartLevel(host, "Normal", Level);
            LoadMap(host, "oneway", d =>
            {
                d = AddBeam(d, new Vector2(330, -60), 60, 40);
                d.obj_OneWay[d.NumberOfObjects - 1] = true;
                return d;
            });
            int crashes = host.Do(g => g.Player1._Crashes);

            RideUntil(host, g => g.Player1.Frame_body.Position.X > 420 || g.Player1._Off_Bike, 300, "the bike did not pass the beam");
            Assert.False(host.Do(g => g.Player1._Off_Bike), "the rider was thrown off at the one-way beam");
            Assert.Equal(crashes, host.Do(g => g.Player1._Crashes));
        }

        /// <summary>Job 11: a checkpoint region stores the respawn point, a reset (Back) puts the
        /// bike there, and the finish region ends the run.</summary>
        [Fact]
        public void CheckpointRegionSetsTheRespawnPoint_FinishRegionEndsTheRun()
        {
            var host = GameHost.Instance;
            Navigation.StartLevel(host, "Normal", Level);
            LoadMap(host, "checkpoint", d => AddCheckpoint(d, new Rectangle(150, -100, 100, 150)));
            Vector2 seat = host.Do(g => g.Player1.Frame_body.Position - g.Player1StartLoc);

            RideUntil(host, g => g.CheckPointStartLoc != Vector2.Zero, 120, "the checkpoint was not stored");
            // The left edge of the region, 50 above its bottom.
            Assert.Equal(new Vector2(150, 0), host.Do(g => g.CheckPointStartLoc));

            host.Press(Buttons.Back);
            Assert.True(host.WaitFor(g => g.Player1.Frame_body.IsStatic, 60), "the bike was not respawned");
            Assert.True(Vector2.Distance(new Vector2(150, 0) + seat, host.Do(g => g.Player1.Frame_body.Position)) < 1);

            TimeSpan t = RideToFinish(host);
            host.Frames(5);
            Assert.True(host.Do(g => g.Update_Sumbit_Screen && g.Game_Time_Trial_Mode_Timer == t));
        }

        /// <summary>Job 12: with the tokens it asks for, the Games set still refuses to open in
        /// trial; paid, its "long jump" level turns on the long jump mode, which backing out of bike
        /// select turns off again; in the mode the throttle does nothing, and leaving through the
        /// pause menu turns it off.</summary>
        [Fact]
        public void GamesSetIsLockedInTrial_AModeLevelTurnsItsModeOn()
        {
            var host = GameHost.Instance;
            // The set also asks for 10 tokens; those of "hello world" are lent until it has opened.
            List<bool> lent = host.Do(g => g.Menus.TokenHandler.Tokens.Find(s => s.Name == "hello world").Collected);
            List<bool> kept = new List<bool>(lent);
            try
            {
                host.Do(g => { for (int i = 0; i < lent.Count; i++) lent[i] = true; });
                Navigation.OpenSet(host, "Games");
                Assert.Equal("Tokens Required", host.Do(g => g.MessageBoxHander.Is_Showing_Msg ? g.MessageBoxHander.Title : ""));
                host.Press(Buttons.A);
                Assert.Equal("stageselect", host.Do(g => g.Menus.CurrentMenu));

                Guide.SetPaidForTest(true);
                Navigation.OpenSet(host, "Games");
                Assert.Equal("levelselect", host.Do(g => g.Menus.CurrentMenu));
                host.Do(g => { for (int i = 0; i < lent.Count; i++) lent[i] = kept[i]; });

                Navigation.PickLevel(host, "long jump");
                host.Press(Buttons.A);
                Assert.True(host.WaitFor(g => g.Menus.SelectingBike && !g._Can_Operate, 900), "bike select did not open");
                Assert.True(host.Do(g => g.GameMode_LongJump && !g.GameMode_Ball && !g.GameMode_Wheely && !g.GameMode_Flip && !g.GameMode_Spinner));

                // Backing out of bike select turns the mode off again, so a normal level picked next is ridden as one.
                host.Press(Buttons.B);
                Assert.True(host.WaitFor(g => !g.Menus.SelectingBike && Navigation.MenuReady(g), 900), "B did not leave bike select");
                Assert.False(host.Do(g => g.GameMode_LongJump));
                host.Press(Buttons.A);
                Assert.True(host.WaitFor(g => g.Menus.SelectingBike && !g._Can_Operate && g.GameMode_LongJump, 900), "bike select did not open again");

                host.Press(Buttons.A);
                Assert.True(host.WaitFor(g => g.GameMode && !g.Menus.SelectingBike && !g._Thread_LoadLevelStart && !g._Can_Operate, 900), "the level did not start");
                for (int i = 0; i < 20 && host.Do(g => g.MessageBoxHander.Is_Showing_Msg || g._Showing_Tutorial); i++)
                    host.Press(Buttons.A);
                Vector2 start = host.Do(g => g.Player1.Frame_body.Position);
                Hold(host, Buttons.RightTrigger);
                host.Frames(20);
                Let(host, Buttons.RightTrigger);
                Assert.True(host.Do(g => g.Player1.Frame_body.IsStatic && g.Player1.Frame_body.Position == start), "the throttle moved the long jump bike");

                host.Press(Buttons.Start);
                host.Press(Buttons.X);
                Assert.True(host.WaitFor(g => !g.GameMode, 60), "the pause menu did not leave the level");
                Assert.False(host.Do(g => g.GameMode_LongJump));
            }
            finally
            {
                Guide.SetPaidForTest(false);
                host.Do(g => { for (int i = 0; i < lent.Count; i++) lent[i] = kept[i]; });
            }
        }

        /// <summary>Job 13: on a first run the tutorial pages show; while they do, the bike is held
        /// and Start does not pause; RT does page 1's action, A steps through the rest and page 7
        /// closes it.</summary>
        [Fact]
        public void FirstRunTutorialStepsThroughItsPagesAndHoldsTheBike()
        {
            var host = GameHost.Instance;
            Navigation.StartLevel(host, "Normal", Level);
            // A new profile's tutorial, as the title screen sets it (a saved profile sets it back).
            host.Do(g => { g._Showing_Tutorial = true; g._Showing_Tutorial_Number = 1; });

            host.Press(Buttons.Start);
            Assert.False(host.Do(g => g.InGameMenu));
            Hold(host, Buttons.RightTrigger);
            Assert.True(host.WaitFor(g => g._Showing_Tutorial_Number == 2, 30), "accelerating did not turn page 1");
            host.Frames(10);
            Let(host, Buttons.RightTrigger);
            Assert.True(host.Do(g => g.Player1.Frame_body.IsStatic && g._Showing_Tutorial_Number == 2), "the bike left while the tutorial showed");

            for (int page = 3; page <= 7; page++)
            {
                host.Press(Buttons.A);
                Assert.Equal(page, host.Do(g => g._Showing_Tutorial_Number));
            }
            Assert.False(host.Do(g => g._Showing_Tutorial));
        }

        /// <summary>Job 14: Start pauses (physics and clock stop), A resumes, and X leaves for the
        /// level card.</summary>
        [Fact]
        public void StartPausesTheRun_AResumes_XExitsToTheLevelCard()
        {
            var host = GameHost.Instance;
            Navigation.StartLevel(host, "Normal", Level);
            float startX = host.Do(g => g.Player1.Frame_body.Position.X);
            Hold(host, Buttons.RightTrigger);
            Assert.True(host.WaitFor(g => g.Player1.Frame_body.Position.X > startX + 5, 120), "the bike did not move");
            host.Press(Buttons.Start);
            Let(host, Buttons.RightTrigger);
            Assert.True(host.Do(g => g.InGameMenu && !g.physicsSimulator.Enabled));

            Vector2 pos = host.Do(g => g.Player1.Frame_body.Position);
            TimeSpan t = host.Do(g => g.Game_Time_Trial_Mode_Timer);
            host.Frames(10);
            Assert.Equal(pos, host.Do(g => g.Player1.Frame_body.Position));
            Assert.Equal(t, host.Do(g => g.Game_Time_Trial_Mode_Timer));

            host.Press(Buttons.A);
            Assert.False(host.Do(g => g.InGameMenu));
            Assert.True(host.WaitFor(g => g.Game_Time_Trial_Mode_Timer > t, 10), "the clock did not run again");

            host.Press(Buttons.Start);
            host.Press(Buttons.X);
            // Tokens this run took beyond the saved ones bring up the "Exit?" warning first.
            if (host.Do(g => g.MessageBoxHander.Is_Showing_Msg && g.MessageBoxHander.Title == "Exit?"))
                host.Press(Buttons.A);
            Assert.True(host.WaitFor(g => !g.GameMode && g.Menus.CurrentMenu == "levelselect", 60), "X did not leave for the level card");
            Assert.Equal(Level, host.Do(g => g.Menus.ButtonHander.Button_Texts[g.Menus.ButtonHander.Current_Option]));
        }

        /// <summary>Job 15: in the pause menu B opens the controls page, Left/Right change the
        /// scheme within 1 to 4 (4 warns), and scheme 3 then accelerates on A.</summary>
        [Fact]
        public void PauseControlsPageChangesTheScheme()
        {
            var host = GameHost.Instance;
            Navigation.StartLevel(host, "Normal", Level);
            try
            {
                host.Press(Buttons.Start);
                host.Press(Buttons.B);
                Assert.True(host.Do(g => GameHost.Field<bool>(g, "ShowingControlePresets")));
                for (int i = 0; i < 4; i++)
                    host.Press(Buttons.DPadRight);
                Assert.Equal(3, host.Do(g => g.CurrentPlayerPreset));
                host.Press(Buttons.A);
                Assert.Equal("Controls", host.Do(g => g.MessageBoxHander.Is_Showing_Msg ? g.MessageBoxHander.Title : ""));
                host.Press(Buttons.A);

                host.Press(Buttons.B);
                host.Press(Buttons.DPadLeft);
                Assert.Equal(2, host.Do(g => g.CurrentPlayerPreset));
                host.Press(Buttons.B);
                Assert.False(host.Do(g => GameHost.Field<bool>(g, "ShowingControlePresets")));
                host.Press(Buttons.A);
                Assert.False(host.Do(g => g.InGameMenu));

                float startX = host.Do(g => g.Player1.Frame_body.Position.X);
                Hold(host, Buttons.A);
                Assert.True(host.WaitFor(g => g.Player1.Frame_body.Position.X > startX + 50, 300), "A did not drive the bike on scheme 3");
            }
            finally
            {
                host.Pad.Release(Buttons.A);
                host.Do(g => g.CurrentPlayerPreset = 0);
            }
        }

        /// <summary>Job 16: the finish shows the level-complete screen with the clock stopped; A
        /// goes on to the level card and records the time.</summary>
        [Fact]
        public void FinishShowsTheSubmitScreen_AGoesToTheCardWithTheTimeRecorded()
        {
            var host = GameHost.Instance;
            Navigation.StartLevel(host, "Normal", Level);
            int best = host.Do(g => g.Menus.MedalHandler.GetPbGame(Level));

            TimeSpan t = RideToFinish(host);
            host.Frames(10);
            Assert.True(host.Do(g => g.Update_Sumbit_Screen && g.Game_Time_Trial_Mode_Timer == t), "the submit screen went away or the clock ran on");

            host.Press(Buttons.A);
            Assert.True(host.WaitFor(g => !g.GameMode && g.Menus.CurrentMenu == "levelselect", 60), "A did not go on to the level card");
            Assert.Equal(Level, host.Do(g => g.Menus.ButtonHander.Button_Texts[g.Menus.ButtonHander.Current_Option]));
            int ms = (int)t.TotalMilliseconds;
            Assert.Equal(ms, host.Do(g => g.Menus.MedalHandler.GetLastAttemptGame(Level)));
            Assert.Equal(best == 0 ? ms : Math.Min(best, ms), host.Do(g => g.Menus.MedalHandler.GetPbGame(Level)));
        }

        /// <summary>Job 17: a run under the gold time earns gold, shown on the card; a slower later
        /// run is kept as the last attempt but not as the personal best.</summary>
        [Fact]
        public void GoldTimeEarnsGold_ASlowerRunKeepsTheBest()
        {
            var host = GameHost.Instance;
            Navigation.StartLevel(host, "Normal", Level);
            int best = host.Do(g => g.Menus.MedalHandler.GetPbGame(Level));
            TimeSpan fast = RideToFinish(host);
            Assert.True(fast.TotalMilliseconds < host.Do(g => g.Menus.MedalHandler.GetTimes(Level)[0]), "the run was not under the gold time");
            host.Press(Buttons.Y);
            WaitAtStart(host);

            // Release, stand on the brake for a second and a half of the clock, then ride on.
            Hold(host, Buttons.RightTrigger);
            Assert.True(host.WaitFor(g => !g.Player1.Frame_body.IsStatic, 30), "the bike was not released");
            Let(host, Buttons.RightTrigger);
            Hold(host, Buttons.LeftTrigger);
            Assert.True(host.WaitFor(g => g.Game_Time_Trial_Mode_Timer > fast + TimeSpan.FromSeconds(1.5), 600), "the clock did not run");
            Let(host, Buttons.LeftTrigger);
            TimeSpan slow = RideToFinish(host);
            host.Press(Buttons.A);
            Assert.True(host.WaitFor(g => !g.GameMode && g.Menus.CurrentMenu == "levelselect", 60), "A did not go on to the level card");

            Assert.Equal(0, host.Do(g => g.Menus.MedalHandler.GotMedal(g.Menus.ButtonHander.Button_Texts[g.Menus.ButtonHander.Current_Option])));
            int ms = (int)fast.TotalMilliseconds;
            Assert.Equal(best == 0 ? ms : Math.Min(best, ms), host.Do(g => g.Menus.MedalHandler.GetPbGame(Level)));
            Assert.Equal((int)slow.TotalMilliseconds, host.Do(g => g.Menus.MedalHandler.GetLastAttemptGame(Level)));
        }

        /// <summary>Job 18: riding through the tokens collects them, they count for the level only
        /// once it is completed, the card shows them, and the total unlocks the second bike (4 tokens)
        /// but not the third (26).</summary>
        [Fact]
        public void RiddenTokensCountOnCompletion_AndUnlockBikesByTotal()
        {
            var host = GameHost.Instance;
            Navigation.StartLevel(host, "Normal", Level);
            LoadMap(host, "tokens", d => d);
            int tokens = host.Do(g => g.tokenpointer);
            int saved = host.Do(g => g.Menus.TokenHandler.GetNumberOfCollectedTokens(Level));
            Assert.Equal(0, host.Do(g => CountTokens(g)));

            RideToFinish(host);
            Assert.Equal(tokens, host.Do(g => CountTokens(g)));
            Assert.Equal(saved, host.Do(g => g.Menus.TokenHandler.GetNumberOfCollectedTokens(Level)));
            host.Press(Buttons.A);
            Assert.True(host.WaitFor(g => !g.GameMode && g.Menus.CurrentMenu == "levelselect", 60), "A did not go on to the level card");
            Assert.Equal(tokens, host.Do(g => g.Menus.TokenHandler.GetNumberOfCollectedTokens(g.Menus.ButtonHander.Button_Texts[g.Menus.ButtonHander.Current_Option])));

            try
            {
                Assert.True(host.WaitFor(g => Navigation.MenuReady(g), 900), "the level card never took input");
                host.Press(Buttons.A);
                Assert.True(host.WaitFor(g => g.Menus.SelectingBike && !g._Can_Operate, 900), "bike select did not open");
                Assert.True(host.Do(g => g._BikeSet[1]._Tokens_Req <= g.Menus.TokenHandler.GetNumberOfCollectedTokens()
                    && g._BikeSet[2]._Tokens_Req > g.Menus.TokenHandler.GetNumberOfCollectedTokens()));
                ToBike(host, 2);
                host.Press(Buttons.A);
                Assert.True(host.Do(g => g.Menus.SelectingBike && !g.GameMode), "a locked bike started");
                ToBike(host, 1);
                host.Press(Buttons.A);
                Assert.True(host.WaitFor(g => g.GameMode && !g.Menus.SelectingBike, 60), "an unlocked bike did not start");
            }
            finally
            {
                host.Do(g => g.Menus.CurrentBike = 0);
            }
        }

        /// <summary>Job 19: a finished run is kept as the level's ghost; on the next attempt the
        /// personal-best ghost plays back while riding, and RB shows or hides it.</summary>
        [Fact]
        public void FinishedRunBecomesTheGhost_ItPlaysBackAndRBTogglesIt()
        {
            var host = GameHost.Instance;
            Navigation.StartLevel(host, "Normal", Level);
            TimeSpan t = RideToFinish(host);
            GhostData ghost = host.Do(g => g.GhostLevelData.PersonalData.Find(d => d.LevelName == Level));
            Assert.NotNull(ghost);
            Assert.True(ghost.Segments.Count > 1);
            Assert.True(ghost.Segments[ghost.Segments.Count - 1].timestep <= (float)t.TotalMilliseconds);

            host.Press(Buttons.Y);
            WaitAtStart(host);
            Assert.True(host.Do(g => GameHost.Field<bool>(g.GhostLevelData, "PlayPersonBest")), "the ghost was not loaded for the next attempt");
            bool shown = host.Do(g => g.GhostLevelData.ShowPbGhots);
            host.Press(Buttons.RightShoulder);
            Assert.Equal(!shown, host.Do(g => g.GhostLevelData.ShowPbGhots));

            RideUntil(host, g => GameHost.Field<int>(g.GhostLevelData, "PlaybackCursor") > 0, 120, "the ghost did not play back");
        }

        // Helpers

        /// <summary>Holds a pad button or trigger down until the game has read it.</summary>
        static void Hold(GameHost host, Buttons b)
        {
            host.Pad.Press(b);
            Assert.True(host.WaitFor(g => GamePad.GetState(PlayerIndex.One).IsButtonDown(b), 120), "the game never saw " + b);
        }

        static void Let(GameHost host, Buttons b)
        {
            host.Pad.Release(b);
            Assert.True(host.WaitFor(g => GamePad.GetState(PlayerIndex.One).IsButtonUp(b), 120), "the game never saw " + b + " let go");
        }

        /// <summary>Holds RT until done holds, for at most the given number of frames.</summary>
        static void RideUntil(GameHost host, Func<Game1, bool> done, int frames, string failure)
        {
            Hold(host, Buttons.RightTrigger);
            try
            {
                Assert.True(host.WaitFor(done, frames), failure);
            }
            finally
            {
                Let(host, Buttons.RightTrigger);
            }
        }

        /// <summary>Holds RT until the level-complete screen shows; returns the clock.</summary>
        static TimeSpan RideToFinish(GameHost host)
        {
            RideUntil(host, g => g.Update_Sumbit_Screen, 600, "the bike never reached the finish");
            return host.Do(g => g.Game_Time_Trial_Mode_Timer);
        }

        static void RideUntilThrown(GameHost host)
        {
            RideUntil(host, g => g.Player1._Off_Bike, 300, "the rider was not thrown off");
        }

        /// <summary>Waits until a restart has put the bike back at its start with the clock at zero.</summary>
        static void WaitAtStart(GameHost host)
        {
            Assert.True(host.WaitFor(g => !g._Thread_LoadLevelStart && !g._Can_Operate && !g.Update_Sumbit_Screen && g.Player1.Alive
                && !g.Player1._Off_Bike && g.Player1.Frame_body.IsStatic && g.Game_Time_Trial_Mode_Timer == TimeSpan.Zero, 120), "the bike is not back at its start");
        }

        static void ToBike(GameHost host, int bike)
        {
            for (int i = 0; i < 10 && host.Do(g => g.Menus.CurrentBike) != bike; i++)
                host.Press(host.Do(g => g.Menus.CurrentBike) < bike ? Buttons.DPadRight : Buttons.DPadLeft);
            Assert.Equal(bike, host.Do(g => g.Menus.CurrentBike));
        }

        static int CountTokens(Game1 g)
        {
            int n = 0;
            for (int i = 0; i < g.tokenpointer; i++)
                if (g.GameTokens[i] != null && g.GameTokens[i].Collected)
                    n++;
            return n;
        }

        static int LiveParticles(ParticleEffect effect)
        {
            int n = 0;
            foreach (var emitter in effect)
                n += GameHost.Field<int>(emitter, "ActiveCount");
            return n;
        }

        /// <summary>
        /// Loads, while the bike waits at its start, a changed copy of the loaded level: its own
        /// Datuma, changed, written to a temp file and read back by LevelData.Load as the menu does.
        /// No tokens are saved under the file's name, so the copy's tokens start uncollected.
        /// </summary>
        static void LoadMap(GameHost host, string name, Func<Datuma, Datuma> change)
        {
            string path = Path.Combine(Path.GetTempPath(), "tride-" + Environment.ProcessId + "-" + name + ".map");
            try
            {
                host.Do(g =>
                {
                    Datuma level = change(new Datuma(g));
                    using (Stream s = File.Create(path))
                        new XmlSerializer(typeof(Datuma)).Serialize(s, level);
                    g.LevelSavingLoading.Load(path, false, false);
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>Adds one slot to each named array of the level, a copy of its first slot.</summary>
        static Datuma Grow(Datuma d, params string[] arrays)
        {
            object box = d;
            foreach (string name in arrays)
            {
                FieldInfo f = typeof(Datuma).GetField(name);
                Array a = (Array)f.GetValue(box);
                Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length + 1);
                Array.Copy(a, b, a.Length);
                b.SetValue(a.GetValue(0), a.Length);
                f.SetValue(box, b);
            }
            return (Datuma)box;
        }

        /// <summary>A static w x h box centred on pos, made from the ground object's slot.</summary>
        static Datuma AddBeam(Datuma d, Vector2 pos, float w, float h)
        {
            d = Grow(d, "objectpos", "rotation", "vel", "Static", "mass", "imgid", "type", "friction", "obj_Points",
                "obj_Points_Pointer", "obj_Enabled", "obj_OneWay", "obj_Hurt", "obj_startpoint", "obj_endpoint",
                "obj_IsRotating", "obj_RotatingSpeed", "obj_bounce", "obj_slow", "obj_plat_speed", "obj_plat_wait");
            int i = d.NumberOfObjects++;
            d.objectpos[i] = d.obj_startpoint[i] = d.obj_endpoint[i] = pos;
            d.obj_Points[i] = new pointd { pointdata = new[] { Vector2.Zero, new Vector2(0, h), new Vector2(w, h), new Vector2(w, 0) },
                ImgTiles = new byte[80], ImgLayer = new byte[80], ImgType = new byte[80] };
            return d;
        }

        /// <summary>A checkpoint region (type 0), made from the finish region's slot.</summary>
        static Datuma AddCheckpoint(Datuma d, Rectangle rect)
        {
            d = Grow(d, "regionpos", "thetype", "idnumber", "region_width", "region_height", "region_timer");
            int i = d.NumberOfRegions++;
            d.regionpos[i] = rect;
            d.region_width[i] = rect.Width;
            d.region_height[i] = rect.Height;
            d.thetype[i] = 0;
            return d;
        }
    }
}
