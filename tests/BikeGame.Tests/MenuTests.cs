/*
 * Drives the running game through its menus with the virtual pad and checks the menu state after
 * each press: title screen, main menu, credits, stage and level select, bike select, hall of fame,
 * sign-out and purchase. All tests share the one game that GameHost.Instance starts, so most begin
 * by steering to a known screen with the Navigation helpers instead of relying on where the
 * previous test stopped. Reads and changes of game state go through host.Do, which runs them
 * inside the game loop between frames. host.Press returns only after the game has seen the button
 * go down and back up, so the assertions that follow see that press's result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using The_Gravity_Effect_2_The_Rise_Of_The;
using Xunit;

namespace BikeGame.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// xUnit makes a new MenuTests for each test, but every one gets the same GameHost; only
        /// the first access starts the game and waits for loading to finish.
        /// </summary>
        readonly GameHost host = GameHost.Instance;

        /// <summary>
        /// Reads game state, so it is only called inside host.Do.
        /// </summary>
        static bool Box(The_Gravity_Effect_2_The_Rise_Of_The.Game1 g)
        {
            return g.MessageBoxHander.Is_Showing_Msg;
        }

        [Fact]
        public void LoadingEndsOnTheTitleScreen()
        {
            Assert.True(host.Do(g => g.Menus != null && g.Player1 != null));
            // Read straight from the test thread; it holds here because the one test that turns
            // trial mode off restores it in a finally.
            Assert.True(Guide.IsTrialMode);
            // The loader built the ten bikes; the first needs no tokens.
            Assert.True(host.Do(g => g._BikeSet.Length == 10 && g._BikeSet.All(b => b != null) && g._BikeSet[0]._Tokens_Req == 0));
        }

        [Fact]
        public void TitleScreenASignsInOpensTheMainMenuAndRequestsTheProfile()
        {
            Navigation.ToTitle(host);
            // Ranking points are set to 3 so that the press resetting them to 0 can be seen, and
            // the current DeviceHander is kept so a replacement can be detected by reference.
            var device = host.Do(g => { g.Player1._RankingPoints = 3; return g.DeviceHander; });

            host.Press(Buttons.A);

            Assert.Equal("mainmenu", host.Do(g => g.Menus.CurrentMenu));
            Assert.Equal(0, host.Do(g => g.Menus.ButtonHander.Current_Option));
            // Session stats start again (the profile load then puts back the saved totals).
            Assert.Equal(0, host.Do(g => g.Player1._RankingPoints));
            Assert.Equal(PlayerIndex.One, host.Do(g => g.ProfileOne.Controler));
            Assert.True(host.Do(g => g.ProfileOne.IsSigedIn));
            // The load request is taken by the network thread once a new storage device is chosen.
            Assert.True(host.WaitFor(g => g.DeviceHander != device && g.DeviceHander.GotDevice == 2 && !g.loadreq, 300));
        }

        [Fact]
        public void MainMenuMovesSideways_OffersPurchaseInTrial_AndBGoesBackToTheTitle()
        {
            Navigation.ToMainMenu(host);
            // In trial the main menu has four buttons with Purchase last; the buttons run
            // sideways, so DPadRight and DPadLeft move Current_Option.
            Assert.Equal(new[] { "Play", "credits", "Exit", "Purchase" }, host.Do(g => g.Menus.ButtonHander.Button_Texts.ToArray()));

            host.Press(Buttons.DPadRight);
            Assert.Equal(1, host.Do(g => g.Menus.ButtonHander.Current_Option));
            // Two lefts from option 1: the first reaches 0 and the second leaves it at 0, so the
            // selection does not wrap round to Purchase.
            host.Press(Buttons.DPadLeft);
            host.Press(Buttons.DPadLeft);
            Assert.Equal(0, host.Do(g => g.Menus.ButtonHander.Current_Option));

            // The title screen's menu is named "splashscreen".
            host.Press(Buttons.B);
            Assert.Equal("splashscreen", host.Do(g => g.Menus.CurrentMenu));
        }

        [Fact]
        public void CreditsOpenFromTheMainMenuAndBClosesThem()
        {
            Navigation.ToMainMenu(host);
            Navigation.Select(host, "credits");
            host.Press(Buttons.A);
            // DrawCredits is read by reflection through GameHost.Field, which finds instance
            // fields whether public or not.
            Assert.True(host.Do(g => GameHost.Field<bool>(g.Menus, "DrawCredits")));

            // The menu behind the credits takes no input.
            host.Press(Buttons.DPadLeft);
            // The selection is still on "credits", so the DPadLeft was ignored.
            Assert.Equal("credits", host.Do(g => g.Menus.ButtonHander.Button_Texts[g.Menus.ButtonHander.Current_Option]));

            host.Press(Buttons.B);
            Assert.False(host.Do(g => GameHost.Field<bool>(g.Menus, "DrawCredits")));
            Assert.Equal("mainmenu", host.Do(g => g.Menus.CurrentMenu));
        }

        [Fact]
        public void StageSelectListsASetsLevelsSorted()
        {
            Navigation.OpenSet(host, "Normal");

            string dir = Path.Combine(AppContext.BaseDirectory, "Content", "Levels", "normal");
            // Each file name in the normal folder, without its extension and lower-cased, sorted
            // by char code; "crazy levels" is appended because it is expected as the last button.
            var expected = Directory.GetFiles(dir).Select(f => Path.GetFileNameWithoutExtension(f).ToLower()).OrderBy(n => n, StringComparer.Ordinal).ToList();
            expected.Add("crazy levels");
            Assert.Equal(expected, host.Do(g => g.Menus.ButtonHander.Button_Texts.ToList()));
            // The test relies on the selection starting on "beginning".
            Assert.Equal("beginning", host.Do(g => g.Menus.ButtonHander.Button_Texts[g.Menus.ButtonHander.Current_Option]));
            Assert.Equal("normal", host.Do(g => g.Menus.CurrentLevelSet));
        }

        [Fact]
        public void LockedSetsShowTokensRequiredAndStayOnStageSelect()
        {
            // Trial play reaches at most 32 tokens: crazy needs 36, unhinged 76, and Games is trial-locked.
            foreach (string set in new[] { "crazy", "unhinged", "Games" })
            {
                Navigation.OpenSet(host, set);
                // The message names the set so that a failure shows which one opened.
                Assert.True(host.Do(g => Box(g)), set + " opened");
                Assert.Equal("Tokens Required", host.Do(g => g.MessageBoxHander.Title));
                Assert.Equal("stageselect", host.Do(g => g.Menus.CurrentMenu));
                // A closes the box, and the menu must still be stage select afterwards.
                host.Press(Buttons.A);
                Assert.False(host.Do(g => Box(g)));
                Assert.Equal("stageselect", host.Do(g => g.Menus.CurrentMenu));
            }
        }

        [Fact]
        public void LevelCardZoomsInAndOut_AndATrialLockedLevelDoesNotLoad()
        {
            Navigation.OpenSet(host, "Normal");
            Navigation.PickLevel(host, "beginning");
            // PickLevel leaves the card zoomed in; B then shrinks it over several frames, so the
            // scale is polled for up to 120 frames until it reaches 0.7 or less.
            Assert.True(host.Do(g => g.Menus.TextureHandler.ZoomIn));

            host.Press(Buttons.B);
            Assert.True(host.WaitFor(g => g.Menus.TextureHandler.Scale <= 0.7f, 120));
            Assert.Equal("levelselect", host.Do(g => g.Menus.CurrentMenu));

            Navigation.PickLevel(host, "hill climb");
            // The level name is kept to show that A on this trial-locked level changes nothing.
            string before = host.Do(g => g.Menus.CurrentLevel);
            host.Press(Buttons.A);
            host.Frames(10);
            // Ten frames after A there is no bike selection, no game mode and no physics load
            // request.
            Assert.False(host.Do(g => g.Menus.SelectingBike || g.GameMode || g._Thread_Physics_LoadMapRequest));
            Assert.Equal(before, host.Do(g => g.Menus.CurrentLevel));
        }

        [Fact]
        public void LevelSelectDrawsAStackOfMoreThanFifteenPictures()
        {
            Navigation.OpenSet(host, "Normal");
            // As the level select draws its stack, here with the set's levels twice over.
            host.Do(g =>
            {
                // The set's names twice over give DrawPic more than fifteen pictures; the test
                // passes if no exception comes back out of host.Do.
                List<string> names = g.Menus.ButtonHander.Button_Texts.Concat(g.Menus.ButtonHander.Button_Texts).ToList();
                // The sprite batch is begun and ended around the call, as drawing with it needs.
                g.guiBatch.Begin();
                g.Menus.TextureHandler.DrawPic(ref g.guiBatch, names, 0, names.Count, 16f);
                g.guiBatch.End();
            });
        }

        [Fact]
        public void ALockedBikeDoesNotStartAndBikeZeroStartsTheLevel()
        {
            Navigation.OpenSet(host, "Normal");
            Navigation.PickLevel(host, "beginning");
            host.Press(Buttons.A);
            // A on the card opens bike selection; the wait allows up to 300 frames.
            Assert.True(host.WaitFor(g => g.Menus.SelectingBike && !g._Can_Operate, 300));
            Assert.Equal("beginning", host.Do(g => g.Menus.CurrentLevel));

            // A newly unlocked bike's padlock animation plays once to its end, then goes.
            host.Do(g => g.Menus.PadLockAniamtions.Add(new PadLockAnitamionStru(g.Content.Load<Texture2D>(@"imgs\gui\RemovePadlockAnimation"), new Vector2(170, 243))));
            Assert.True(host.WaitFor(g => g.Menus.PadLockAniamtions.Count == 0, 600), "the padlock animation did not end");

            // Move to the first bike the tokens do not unlock.
            while (host.Do(g => g._BikeSet[g.Menus.CurrentBike]._Tokens_Req <= g.Menus.TokenHandler.GetNumberOfCollectedTokens()))
                host.Press(Buttons.DPadRight);
            // A on a bike the tokens do not unlock must leave the game on bike selection.
            host.Press(Buttons.A);
            host.Frames(5);
            Assert.True(host.Do(g => g.Menus.SelectingBike && !g.GameMode));

            // Back to bike 0, which the loading test shows needs no tokens.
            while (host.Do(g => g.Menus.CurrentBike > 0))
                host.Press(Buttons.DPadLeft);
            host.Press(Buttons.A);
            Assert.True(host.Do(g => !g.Menus.SelectingBike && g.GameMode));
            // The level starts: game mode is on at once, then the level-start thread flag clears.
            Assert.True(host.WaitFor(g => !g._Thread_LoadLevelStart && !g._Can_Operate, 300));
            // Bike 0 is marked used and the player's frame body is static.
            Assert.True(host.Do(g => g.Menus.UsedBikes[0] && g.Player1.Frame_body.IsStatic));
        }

        [Fact]
        public void XOnTheLevelCardOpensItsHallOfFameAndBClosesIt()
        {
            Navigation.OpenSet(host, "Normal");
            host.Press(Buttons.X);
            // X does nothing while the card is zoomed out.
            Assert.False(host.Do(g => g.Menus.showhalloffame), "opened while zoomed out");

            Navigation.PickLevel(host, "beginning");
            host.Press(Buttons.X);
            Assert.True(host.Do(g => g.Menus.showhalloffame));

            host.Press(Buttons.B);
            Assert.False(host.Do(g => g.Menus.showhalloffame));
            // B closes only the hall of fame; the card stays zoomed in.
            Assert.True(host.Do(g => g.Menus.TextureHandler.ZoomIn), "B closed the card too");
        }

        [Fact]
        public void YInTheHallOfFameOpensTheEliteBoardsWithThisSessionsStats()
        {
            Navigation.OpenSet(host, "Normal");
            Navigation.PickLevel(host, "beginning");
            host.Press(Buttons.X);
            // The signed-in gamertag on profile one's controller, which each elite board must
            // list.
            string me = host.Do(g => SignedInGamer.SignedInGamers[g.ProfileOne.Controler].Gamertag);

            host.Press(Buttons.Y);
            Assert.True(host.Do(g => g.Menus.ShowEliteHallOfFame));
            foreach (string board in new[] { "crashes", "attempts", "time played", "bones broken", "bikes blownup" })
                Assert.Contains(host.Do(g => g.GloableScores.LevelScores[board].Scores.Select(s => s.Name).ToList()), n => n == me);

            host.Press(Buttons.DPadRight);
            // DPadRight moves to board index 1.
            Assert.Equal(1, host.Do(g => g.Menus.CurrentEliteHallOfFameToDraw));

            host.Press(Buttons.A);
            Assert.False(host.Do(g => g.Menus.ShowEliteHallOfFame));
            // A leaves the elite boards for the plain hall of fame.
            Assert.True(host.Do(g => g.Menus.showhalloffame));
        }

        [Fact]
        public void SigningOutResetsTheMenusAndTheTitleScreenSignsInAgain()
        {
            // The profile handler fires its events only for a sign-in it has seen, which with the
            // stand-in's instant sign-in is the second pass through the title screen.
            Navigation.ToMainMenu(host);
            Navigation.ToMainMenu(host);
            // havesignedin is private, so it is read by reflection.
            Assert.True(host.Do(g => GameHost.Field<bool>(g.ProfileOne, "havesignedin")));
            host.Press(Buttons.A);
            Assert.True(host.WaitFor(g => g.Menus.CurrentMenu == "stageselect", 60));
            // Kept so that the menus being replaced on sign-out can be seen by reference.
            var menus = host.Do(g => g.Menus);

            // The system signs the gamer out (the stand-in has no guide for it).
            host.Do(g =>
            {
                var gamers = GameHost.Field<List<SignedInGamer>>(SignedInGamer.SignedInGamers, "gamers");
                lock (gamers) gamers.Clear();
            });
            // The new Menus object starts on the title screen.
            Assert.True(host.WaitFor(g => g.Menus != menus, 60));
            Assert.Equal("splashscreen", host.Do(g => g.Menus.CurrentMenu));
            Assert.False(host.Do(g => g.ProfileOne.IsSigedIn));

            Navigation.ToMainMenu(host);
            // Going through the title screen again signs the profile back in.
            Assert.True(host.Do(g => g.ProfileOne.IsSigedIn));
        }

        [Fact]
        public void PurchaseBuysNothingAndTheGameStaysATrial()
        {
            Navigation.ToMainMenu(host);
            Navigation.Select(host, "Purchase");
            host.Press(Buttons.A);
            host.Frames(5);
            // In trial, Purchase raises no box and the game stays a trial.
            Assert.False(host.Do(g => Box(g)));
            Assert.True(Guide.IsTrialMode);

            Navigation.OpenSet(host, "Normal");
            // Y on level select is tried as well; it must raise no box and stay on level select.
            host.Press(Buttons.Y);
            host.Frames(5);
            Assert.False(host.Do(g => Box(g)));
            Assert.True(Guide.IsTrialMode);
            Assert.Equal("levelselect", host.Do(g => g.Menus.CurrentMenu));
        }

        [Fact]
        public void APaidGameDropsPurchaseFromTheMainMenu()
        {
            Navigation.ToMainMenu(host);
            try
            {
                // Once paid, the main menu rebuilds within 30 frames to three buttons; the finally
                // switches back to trial so later tests find it.
                Guide.SetPaidForTest(true);
                Assert.True(host.WaitFor(g => g.Menus.ButtonHander.Button_Texts.Count == 3, 30));
                Assert.DoesNotContain("Purchase", host.Do(g => g.Menus.ButtonHander.Button_Texts.ToList()));
            }
            finally
            {
                Guide.SetPaidForTest(false);
            }
            // Back from stage select rebuilds the main menu, with Purchase again in trial.
            Navigation.Select(host, "Play");
            host.Press(Buttons.A);
            // The menu must be both named and ready before B is pressed.
            Assert.True(host.WaitFor(g => g.Menus.CurrentMenu == "stageselect" && Navigation.MenuReady(g), 300));
            host.Press(Buttons.B);
            Assert.True(host.WaitFor(g => g.Menus.CurrentMenu == "mainmenu" && Navigation.MenuReady(g), 300));
            Assert.Contains("Purchase", host.Do(g => g.Menus.ButtonHander.Button_Texts.ToList()));
        }
    }
}
