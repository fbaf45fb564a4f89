/*
 * Drives the running game and checks what it keeps and plays: scores reaching the board, its
 * HighScores files and a reload, scores passed between two boards in a network session and as
 * packets, the profile saved after a ride and restored at sign-in, old profiles being upgraded,
 * level maps being loaded, saved and restarted, and the music tracks. Most tests share
 * GameHost.Instance, first move it to a known screen through Navigation, call into the game with
 * host.Do and poll with host.WaitFor for results that only appear on later updates. Private state
 * is read through GameHost.Field. Board times are (float)(int) of their ticks, so expected values
 * are built the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using BelreRo.Networking;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using The_Gravity_Effect_2_The_Rise_Of_The;
using Xunit;
using LevelDatuma = Level_Saving_And_Loading.Datuma;
using ProfileDatuma = The_Gravity_Effect_2_The_Rise_Of_The.Datuma;

namespace BikeGame.Tests
{
    /// <summary>
    /// The score board, the profile, level files and the music: what the game keeps and plays.
    /// </summary>
    public class SavingTests
    {
        /// <summary>
        /// Reads the gamertag of the gamer signed in on profile one's controller, inside host.Do.
        /// </summary>
        static string Gamertag(GameHost host)
        {
            return host.Do(g => Gamer.SignedInGamers[g.ProfileOne.Controler].Gamertag);
        }

        /// <summary>
        /// True only when the level has a board and an entry matches both name and score exactly.
        /// TryGetValue lets WaitFor poll before the level's board exists without throwing, and the
        /// entries are copied to an array before the search.
        /// </summary>
        static bool OnBoard(Game1 g, string level, string name, double score)
        {
            LevelScoreCollection board;
            return g.GloableScores.LevelScores.TryGetValue(level, out board)
                && board.Scores.ToArray().Any(s => s.Name == name && s.Score == score);
        }

        /// <summary>Rides the first level to its finish on the right trigger and continues (A) from the
        /// submit screen, back to level select.</summary>
        static void FinishFirstLevel(GameHost host)
        {
            Navigation.StartLevel(host, "Normal", "beginning");
            host.Pad.Press(Buttons.RightTrigger);
            // The finally releases the trigger even when the finish is never reached, so later
            // tests on the shared host do not start with it held.
            try
            {
                Assert.True(host.WaitFor(g => g.Update_Sumbit_Screen, 900), "the bike did not reach the finish");
            }
            finally
            {
                host.Pad.Release(Buttons.RightTrigger);
            }
            host.Press(Buttons.A);
            // Both flags false means the game has left the ride and the submit screen, back to
            // level select.
            Assert.True(host.WaitFor(g => !g.GameMode && !g.Update_Sumbit_Screen, 60), "the submit screen did not continue");
        }

        /// <summary>
        /// Serialises any value to XML text, so that two level states can be compared as strings.
        /// </summary>
        static string Xml<T>(T value)
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, value);
            return writer.ToString();
        }

        [Fact]
        public void ASubmittedTimeGoesOnTheBoardIntoTheHighScoresFilesAndBackThroughTheBoardsLoad()
        {
            var host = GameHost.Instance;
            Navigation.OpenSet(host, "Normal");
            // Board names and level keys are compared in lower case, so the tag is lowered and
            // "Skating Ring" is later looked up as "skating ring".
            string tag = Gamertag(host).ToLower();
            long ticks = TimeSpan.FromMilliseconds(17248).Ticks;
            // 17248 ms is 172,480,000 ticks, which fits in an int, so the expected score is that
            // tick count as a float.
            double stored = (float)(int)ticks;

            // As the submit screen hands a run to the board (NetworkThread adds it).
            host.Do(g => g.Menus.AddSpeedRun("Skating Ring", ticks));
            Assert.True(host.WaitFor(g => OnBoard(g, "skating ring", tag, stored), 300), "the time is not on the level's board");
            // A run over 214 seconds keeps its ticks.
            long slow = TimeSpan.FromSeconds(250).Ticks;
            host.Do(g => g.Menus.AddSpeedRun("Hello World", slow));
            // 250 s is 2,500,000,000 ticks, above int.MaxValue (2,147,483,647, about 214.7 s), so
            // the expected score is the float of the full ticks rather than the int-truncated
            // value.
            Assert.True(host.WaitFor(g => OnBoard(g, "hello world", tag, (float)slow), 300), "the long run is not on the board as its time");

            string folder = Path.Combine(GameHost.SaveDir, "HighScores");
            // Waits until nothing is pending, the private SaveSoon and _Busy flags are clear, and
            // Scores.dat already holds the level, so the files are complete before a second board
            // reads them.
            Assert.True(host.WaitFor(g => File.Exists(Path.Combine(folder, "Scores.dat")) && g.GloableScores.Scores_To_Be_Added == 0
                && !GameHost.Field<bool>(g.GloableScores, "SaveSoon") && !GameHost.Field<bool>(g.GloableScores, "_Busy")
                && File.ReadAllText(Path.Combine(folder, "Scores.dat")).Contains("skating ring"), 300), "the board was not saved");
            Assert.True(File.Exists(Path.Combine(folder, "BadScores.dat")));
            Assert.True(File.Exists(Path.Combine(folder, "Ghosts.dat")));

            // A new board reads the files through its own load.
            ScoreBoard board = host.Do(g =>
            {
                // A separate board proves the data comes back from disk: network mode off, the
                // game's main device as its disk, and the single Update(16) runs its load before
                // the entry is checked.
                var b = new ScoreBoard(false, g.Content, g);
                b.NetworkMode = false;
                b.HardDisk = g.DeviceHander.MainDevice;
                b.Update(16);
                return b;
            });
            Assert.Contains(board.LevelScores["skating ring"].Scores, s => s.Name == tag && s.Score == stored);
        }

        [Fact]
        public void TheBoardListsTimesFastestFirstAndScoresHighestFirstWithOneBestEntryPerPlayer()
        {
            var host = GameHost.Instance;
            Navigation.OpenSet(host, "Normal");
            string tag = Gamertag(host).ToLower();
            // Builds an expected board time from milliseconds the same way the game stores one:
            // ticks, cast to int, then to float.
            Func<int, double> time = ms => (float)(int)TimeSpan.FromMilliseconds(ms).Ticks;

            host.Do(g =>
            {
                // Two other riders' times and two points scores are added so the ordering of both
                // kinds of board can be checked.
                g.GloableScores.Add_Score("tsave slow", (float)time(31000), "stepping stones", false);
                g.GloableScores.Add_Score("tsave fast", (float)time(19000), "stepping stones", false);
                g.GloableScores.Add_Score("tsave low", 120, "coin dash", false);
                g.GloableScores.Add_Score("tsave high", 450, "coin dash", false);
                g.Menus.AddSpeedRun("stepping stones", (long)time(24000));
            });
            // Waits until the player's run and the other entries have all been added to the
            // boards.
            Assert.True(host.WaitFor(g => OnBoard(g, "stepping stones", tag, time(24000)) && OnBoard(g, "stepping stones", "tsave slow", time(31000))
                && OnBoard(g, "coin dash", "tsave high", 450), 300), "the scores did not reach the boards");
            // The player's better run replaces the older one.
            host.Do(g => g.Menus.AddSpeedRun("stepping stones", (long)time(21000)));
            Assert.True(host.WaitFor(g => OnBoard(g, "stepping stones", tag, time(21000)), 300), "the better run did not reach the board");
            // Gives the board five more frames before its order is read.
            host.Frames(5);

            HighScore[] times = host.Do(g => g.GloableScores.LevelScores["stepping stones"].Scores.ToArray());
            // Entries left by other tests are filtered out; times run fastest first, so 19000,
            // 21000 and 31000 give fast, player, slow.
            Assert.Equal(new[] { "tsave fast", tag, "tsave slow" }, times.Select(s => s.Name).Where(n => n.StartsWith("tsave") || n == tag).ToArray());
            // Exactly one entry for the player, holding the better time, proves the older 24000 ms
            // run was replaced.
            Assert.Equal(time(21000), Assert.Single(times, s => s.Name == tag).Score);
            string[] scores = host.Do(g => g.GloableScores.LevelScores["coin dash"].Scores.ToArray().Select(s => s.Name).ToArray());
            // Points boards run highest first, so 450 comes before 120.
            Assert.Equal(new[] { "tsave high", "tsave low" }, scores.Where(n => n.StartsWith("tsave")).ToArray());
        }

        /// <summary>
        /// Builds a board for a network test: saving and loading are off so it does not touch the
        /// HighScores files, and it uses profile one's controller.
        /// </summary>
        static ScoreBoard SessionBoard(Game1 g)
        {
            var board = new ScoreBoard(false, g.Content, g);
            board.AllowSavingLoading = false;
            board.ControlingPlayer = g.ProfileOne.Controler;
            return board;
        }

        [Fact]
        public void TwoBoardsInASessionHandOverEveryScoreInPacketsOfThirty()
        {
            var host = GameHost.Instance;
            // On the main menu the game's own board is not updated, so it takes no part in this session.
            Navigation.ToMainMenu(host);
            int received = host.Do(g =>
            {
                // Disposes the game's own session, so only the two test boards meet.
                NetworkSession own = GameHost.Field<NetworkSession>(g.GloableScores, "_networkSession");
                if (own != null)
                    own.Dispose();
                ScoreBoard sender = SessionBoard(g), receiver = SessionBoard(g);
                // 35 scores need one full packet of thirty and a second of five.
                for (int i = 0; i < 35; i++)
                    sender.Add_Score("tnet " + i, i, "tnet level");
                try
                {
                    sender.Update(25000);   // past the cool-off: finds no session, so hosts
                    sender.Update(1);
                    receiver.Update(25000); // finds the sender's session and joins it
                    receiver.Update(1);
                    sender.Update(30001);   // the wait for peers is over: the game starts
                    receiver.Update(1);
                    sender.Update(1);       // sends its ghosts and scores
                    // Far more updates than the two packets need, one packet being read per
                    // update.
                    for (int i = 0; i < 300; i++)
                        receiver.Update(1); // one packet an update
                    // Returns the receiver's count of scores waiting to be added, so 35 means none
                    // were lost and none counted twice across the two packets.
                    return receiver.Scores_To_Be_Added;
                }
                finally
                {
                    // Both sessions are disposed even when the exchange fails, so none stays open
                    // for later tests.
                    GameHost.Field<NetworkSession>(sender, "_networkSession").Dispose();
                    GameHost.Field<NetworkSession>(receiver, "_networkSession").Dispose();
                }
            });
            Assert.Equal(35, received);
        }

        [Fact]
        public void ScorePacketsReadBackAsWrittenWhateverTheirDateUpToTheEndMarker()
        {
            // One Packet_Score object is reused: a score with a set date, the same score with a
            // default DateTime under another name, then an EndOfDate marker.
            var writer = new PacketWriter();
            var sent = new Packet_Score();
            sent._Type = Date_Type.Score;
            sent.Level = "stepping stones";
            sent.Score.Name = "tnet a";
            sent.Score.PrimaryKey = "key a";
            sent.Score.Score = 4;
            sent.Score.Date = new DateTime(2026, 12, 14, 7, 30, 0);
            sent.Write(ref writer);
            sent.Score.Name = "tnet b";
            sent.Score.Date = new DateTime();
            sent.Write(ref writer);
            sent._Type = Date_Type.EndOfDate;
            sent.Write(ref writer);

            var reader = new PacketReader();
            // Copies the written bytes into the reader's stream and rewinds it, since reading
            // starts at the stream's current position.
            byte[] bytes = ((MemoryStream)writer.BaseStream).ToArray();
            reader.BaseStream.Write(bytes, 0, bytes.Length);
            reader.BaseStream.Position = 0;
            var got = new Packet_Score();
            got.Read(ref reader);
            Assert.Equal(new object[] { Date_Type.Score, "stepping stones", "tnet a", "key a", 4.0, new DateTime(2026, 12, 14, 7, 30, 0) },
                new object[] { got._Type, got.Level, got.Score.Name, got.Score.PrimaryKey, got.Score.Score, got.Score.Date });
            got.Read(ref reader);
            // Only the name and the default date are checked for the second packet; level, key and
            // score are the same as the first.
            Assert.Equal(new object[] { "tnet b", new DateTime() }, new object[] { got.Score.Name, got.Score.Date });
            got.Read(ref reader);
            Assert.Equal(Date_Type.EndOfDate, got._Type);
        }

        [Fact]
        public void ABoardUnloadsWithOrWithoutAThreadOfItsOwn()
        {
            var host = GameHost.Instance;
            host.Do(g =>
            {
                // One board without a worker and one with; the threaded board's worker is fetched
                // before UnloadContent so it can be joined afterwards.
                new ScoreBoard(false, g.Content, g).UnloadContent();
                var threaded = new ScoreBoard(true, g.Content, g);
                Thread worker = GameHost.Field<Thread>(threaded, "WorkerThread");
                threaded.UnloadContent();
                // Join(5000) gives the thread five seconds to end and returns false if it is still
                // running.
                Assert.True(worker.Join(5000), "the board's thread did not end");
            });
        }

        [Fact]
        public void FinishingALevelSavesTheProfileAndTheTitleScreensLoadRestoresIt()
        {
            var host = GameHost.Instance;
            Navigation.ToMainMenu(host);
            // The profile file is the gamertag plus "v21.sav" in the "Osr Unhinged" folder;
            // deleting it first means it only exists afterwards if this ride saved it.
            string file = Path.Combine(GameHost.SaveDir, "Osr Unhinged", Gamertag(host) + "v21.sav");
            File.Delete(file);

            FinishFirstLevel(host);
            // Waits for the file and for SaveSoon to clear before reading it.
            Assert.True(host.WaitFor(g => File.Exists(file) && !g.Menus.SaveSoon, 300), "no profile file after finishing");
            ProfileDatuma saved;
            using (Stream s = File.OpenRead(file))
                saved = (ProfileDatuma)new XmlSerializer(typeof(ProfileDatuma)).Deserialize(s);
            Assert.Equal("v1.2", saved.SaveFileVersion);
            bool[] savedTokens = saved.TokensCollected.First(t => t.Name == "beginning").Collected.ToArray();
            float savedBest = saved.PbTimes.First(p => p.Name == "beginning").LvlTime;
            Assert.NotEqual(0, savedBest);

            // Adds three bikes, flips every token and zeroes the personal best, so each value the
            // load restores differs from the saved one.
            host.Do(g =>
            {
                g._Number_Of_Bikes_Own = (byte)(saved.Number_Of_Bikes_Own + 3);
                List<bool> tokens = g.Menus.TokenHandler.Tokens.First(t => t.Name == "beginning").Collected;
                for (int i = 0; i < tokens.Count; i++)
                    tokens[i] = !tokens[i];
                int pb = g.Menus.MedalHandler.Pb.FindIndex(p => p.Name == "beginning");
                g.Menus.MedalHandler.Pb[pb] = new PersonalBestTimeClass("beginning", 0);
            });
            // The title screen's sign-in asks for the profile load (loadreq).
            Navigation.ToMainMenu(host);
            Assert.Equal(saved.Number_Of_Bikes_Own, host.Do(g => g._Number_Of_Bikes_Own));
            Assert.Equal(savedTokens, host.Do(g => g.Menus.TokenHandler.GetTokensForLevel("beginning")));
            Assert.Equal(savedBest, host.Do(g => g.Menus.MedalHandler.Pb.First(p => p.Name == "beginning").LvlTime));
        }

        [Fact]
        public void AnOldProfileShowsTheUpdateBoxAndPutsThePersonalBestsBackOnTheBoard()
        {
            var host = GameHost.Instance;
            Navigation.ToMainMenu(host);
            string tag = Gamertag(host);
            string file = Path.Combine(GameHost.SaveDir, "Osr Unhinged", tag + "v21.sav");
            // Keeps the existing profile's bytes so the finally can put them back, or delete the
            // test file when there was none.
            byte[] before = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                // Each version is older than "v1.2": "v1.1" shows the box titled "Update V 1.2"
                // and a missing version shows "Update".
                foreach (string version in new[] { "v1.1", null })
                {
                    // Builds a profile from the current game state, then marks it old and sets two
                    // personal bests: 41250 ms fits in int ticks, 250000 ms does not.
                    ProfileDatuma old = host.Do(g => new ProfileDatuma(g));
                    old.SaveFileVersion = version;
                    int i = Array.FindIndex(old.PbTimes, p => p.Name == "the hot planet");
                    old.PbTimes[i] = new PersonalBestTimeClass("the hot planet", 41250);
                    old.PbTimes[Array.FindIndex(old.PbTimes, p => p.Name == "free wheel")] = new PersonalBestTimeClass("free wheel", 250000);
                    using (Stream s = File.Create(file))
                        new XmlSerializer(typeof(ProfileDatuma)).Serialize(s, old);

                    Navigation.ToTitle(host);
                    host.Press(Buttons.A);
                    Assert.True(host.WaitFor(g => !g.loadreq && g.MessageBoxHander.Is_Showing_Msg, 600), "no box after loading an old profile");
                    Assert.Equal(version == null ? "Update" : "Update V 1.2", host.Do(g => g.MessageBoxHander.Title));
                    // Loading an old profile sets ResetScoreBoard, which the board acts on later.
                    Assert.True(host.Do(g => g.ResetScoreBoard));
                    host.Press(Buttons.A);
                    Assert.False(host.Do(g => g.MessageBoxHander.Is_Showing_Msg));
                }
                // Outside the main menu the board takes the reset: the loaded personal bests go back on it.
                Assert.True(host.WaitFor(g => Navigation.MenuReady(g) && g.Menus.ButtonHander.Current_Option == 0, 300), "main menu never took input");
                host.Press(Buttons.A);
                Assert.Equal("stageselect", host.Do(g => g.Menus.CurrentMenu));
                double best = (float)(int)TimeSpan.FromMilliseconds(41250).Ticks;
                // The flag clears once the board has taken the reset, and the personal best is
                // then on the board as an int-truncated tick count.
                Assert.True(host.WaitFor(g => !g.ResetScoreBoard && OnBoard(g, "the hot planet", tag.ToLower(), best), 300),
                    "the personal best did not go back on the board");
                Assert.True(host.WaitFor(g => OnBoard(g, "free wheel", tag.ToLower(), (float)TimeSpan.FromMilliseconds(250000).Ticks), 300),
                    "a personal best over 214 seconds did not go back on the board as its time");
            }
            finally
            {
                if (before != null)
                    File.WriteAllBytes(file, before);
                else
                    File.Delete(file);
            }
        }

        [Fact]
        public void LoadingAMapBuildsTheLevelSaveLevelAndLoadLevelKeepItAndARestartPutsAMovedPieceBack()
        {
            var host = GameHost.Instance;
            Navigation.OpenSet(host, "Normal");
            string content = host.Do(g => Path.Combine(AppContext.BaseDirectory, g.Content.RootDirectory));
            LevelDatuma map;
            using (Stream s = File.OpenRead(Path.Combine(content, "Levels", "normal", "beginning.map")))
                map = (LevelDatuma)new XmlSerializer(typeof(LevelDatuma)).Deserialize(s);
            // A changed start position makes the later check prove this file was the one loaded.
            map.StartLocPlayerOne = new Vector2(140, -10);
            string path = Path.Combine(GameHost.SaveDir, "tsave-level.map");
            using (Stream s = File.Create(path))
                new XmlSerializer(typeof(LevelDatuma)).Serialize(s, map);

            // As level select loads a level by path.
            host.Do(g => g.LevelSavingLoading.Load(path, false, false));
            host.Do(g =>
            {
                // These values come from the beginning map, which holds one object and one region;
                // tokens are compared to the map's own positions.
                Assert.Equal(new Vector2(140, -10), g.Player1StartLoc);
                Assert.Equal(1, g.ObjectPointer);
                Assert.Equal(new Vector2(320, 112), g.GameObjects[0].body.Position);
                Assert.Equal(1, g.RegionPointer);
                Assert.Equal(5, g.GameRegions[0].Type);
                Assert.Equal(map.regionpos[0], g.GameRegions[0].Rect);
                Assert.Equal(map.NumberOfTokens, g.tokenpointer);
                for (int i = 0; i < g.tokenpointer; i++)
                    Assert.Equal(map.Token_Pos[i], g.GameTokens[i].body.Position);
                return 0;
            });

            // A restart (LoadLevelStart) puts a moved piece back where the level started it.
            host.Do(g => { g.GameObjects[0].body.Position += new Vector2(0, 50); g.LoadLevelStart(false); });
            Assert.True(host.WaitFor(g => !g._Thread_LoadLevelStart, 60), "the restart did not run");
            Assert.Equal(new Vector2(320, 112), host.Do(g => g.GameObjects[0].body.Position));

            // SaveLevel into the "Levels" container and LoadLevel back give the same level.
            string level = host.Do(g => Xml(new LevelDatuma(g)));
            host.Do(g => g.LevelSavingLoading.SaveLevel("tsave.map", g.DeviceHander.MainDevice));
            Assert.True(File.Exists(Path.Combine(GameHost.SaveDir, "Levels", "tsave.map")));
            // Loading the blank map changes the state, so the equality after LoadLevel proves that
            // call brought the level back.
            host.Do(g => g.LevelSavingLoading.Load(Path.Combine(content, "levels", "blank.map"), false, false));
            Assert.NotEqual(level, host.Do(g => Xml(new LevelDatuma(g))));
            host.Do(g => g.LevelSavingLoading.LoadLevel("tsave.map", g.DeviceHander.MainDevice));
            Assert.Equal(level, host.Do(g => Xml(new LevelDatuma(g))));

            // A map load handed to the physics worker ends the request, so the game goes on.
            host.Do(g => g.LevelSavingLoading.Load(Path.Combine(content, "levels", "blank.map"), false, false));
            // Hands the same saved map to the physics worker through its request fields; the wait
            // checks that it clears the request and _Can_Operate.
            host.Do(g => { g._Thread_Physics_SavePath = "tsave.map"; g._Thread_Physics_LoadMapRequest = true; });
            Assert.True(host.WaitFor(g => !g._Thread_Physics_LoadMapRequest && !g._Can_Operate, 120), "the game stayed paused after the map load");
            Assert.Equal(level, host.Do(g => Xml(new LevelDatuma(g))));
        }

        [Fact]
        public void MenuMusicPlaysAndSkipTrackMovesTheRideOnToTheNextTrack()
        {
            var host = GameHost.Instance;
            Navigation.ToMainMenu(host);
            // Mode is a private field of the sound system.
            Assert.Equal("menu", host.Do(g => GameHost.Field<string>(g.Soundsystem, "Mode")));
            // Menu tracks are 0 and 1; ride tracks start at 2.
            Assert.True(host.WaitFor(g => g.Soundsystem.currenttrack <= 1 && g.Soundsystem.Tracks[g.Soundsystem.currenttrack].IsPlaying, 60),
                "no menu track plays");
            // When a track ends the menu plays its other track.
            int first = host.Do(g => g.Soundsystem.currenttrack);
            // 1 - first switches between the two menu tracks, 0 to 1 and 1 to 0.
            Assert.True(host.WaitFor(g => g.Soundsystem.currenttrack == 1 - first && g.Soundsystem.Tracks[1 - first].IsPlaying, 120),
                "the menu music did not go on to its next track");

            Navigation.StartLevel(host, "Normal", "beginning");
            Assert.True(host.WaitFor(g => g.Soundsystem.currenttrack >= 2 && g.Soundsystem.Tracks[g.Soundsystem.currenttrack].IsPlaying, 60),
                "no ride track plays");
            // As the teleporter links -4 and -5 call it.
            int[] tracks = host.Do(g =>
            {
                int before = g.Soundsystem.currenttrack;
                g.Soundsystem.SkipTrack();
                // The Update after SkipTrack is where the next track starts playing.
                g.Soundsystem.Update();
                return new[] { before, g.Soundsystem.currenttrack, g.Soundsystem.Tracks[g.Soundsystem.currenttrack].IsPlaying ? 1 : 0 };
            });
            // Ride tracks run from 2 to 6 and wrap: a skip from 6 goes to 2, from 3 to 4.
            Assert.Equal(tracks[0] == 6 ? 2 : tracks[0] + 1, tracks[1]);
            Assert.Equal(1, tracks[2]);
        }
    }
}
