using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using The_Gravity_Effect_2_The_Rise_Of_The;
using Xunit;

namespace BikeGame.Tests
{
    /// <summary>
    /// Message and confirm boxes, and the animated texts of the menu buttons.
    /// </summary>
    public class MessageTests
    {
        /// <summary>The title of the box showing, or "" when none shows.</summary>
        static string Showing(GameHost host)
        {
            return host.Do(g => g.MessageBoxHander.Is_Showing_Msg ? g.MessageBoxHander.Title : "");
        }

        [Fact]
        public void ABoxTheGameRaisesBlocksInputUntilAClosesIt()
        {
            var host = GameHost.Instance;
            // The Games set is locked in the trial: the game says "Tokens Required".
            Navigation.OpenSet(host, "Games");
            Assert.Equal("Tokens Required", Showing(host));
            int selected = host.Do(g => g.Menus.ButtonHander.Current_Option);

            // The menu does not see the pad while the box shows, and B does not close a plain box.
            host.Press(Buttons.DPadLeft);
            host.Press(Buttons.B);
            Assert.Equal("Tokens Required", Showing(host));
            Assert.Equal(selected, host.Do(g => g.Menus.ButtonHander.Current_Option));
            Assert.Equal("stageselect", host.Do(g => g.Menus.CurrentMenu));

            host.Press(Buttons.A);
            Assert.Equal("", Showing(host));
            host.Frames(10);
            Assert.Equal("", Showing(host));
            Assert.Equal("stageselect", host.Do(g => g.Menus.CurrentMenu));
        }

        [Fact]
        public void TheExitConfirmBoxStaysInTheLevelOnBAndLeavesItOnA()
        {
            var host = GameHost.Instance;
            // Past the title screen first: its profile load would put the level's tokens back.
            Navigation.OpenSet(host, "Normal");
            // The box asks only when the run holds more tokens than the profile has for the level.
            List<bool> recorded = host.Do(g => g.Menus.TokenHandler.Tokens.First(t => t.Name == "beginning").Collected);
            bool[] kept = recorded.ToArray();
            try
            {
                host.Do(g => { for (int i = 0; i < recorded.Count; i++) recorded[i] = false; });
                Navigation.StartLevel(host, "Normal", "beginning");
                host.Pad.Press(Buttons.RightTrigger);
                try
                {
                    Assert.True(host.WaitFor(g => g.GameTokens[0].Collected, 600), "the bike did not pick up a token");
                }
                finally
                {
                    host.Pad.Release(Buttons.RightTrigger);
                }
                host.Press(Buttons.Start);
                Assert.True(host.Do(g => g.InGameMenu));

                host.Press(Buttons.X);
                Assert.Equal("Exit?", Showing(host));
                host.Press(Buttons.B);
                Assert.Equal("", Showing(host));
                host.Frames(10);
                Assert.True(host.Do(g => g.GameMode && g.InGameMenu && !g.MessageBoxHander.Confirm));

                host.Press(Buttons.X);
                Assert.Equal("Exit?", Showing(host));
                host.Press(Buttons.A);
                Assert.True(host.Do(g => g.MessageBoxHander.Confirm));
                Assert.True(host.WaitFor(g => !g.GameMode, 30), "A on the box did not leave the level");
            }
            finally
            {
                host.Do(g => { for (int i = 0; i < kept.Length; i++) recorded[i] = kept[i]; g.Menus.SaveSoon = true; });
                host.WaitFor(g => !g.Menus.SaveSoon, 300);
            }
        }

        [Fact]
        public void MessagesPostedFromAnotherThreadInOneFrameShowOneAfterAnother()
        {
            var host = GameHost.Instance;
            Navigation.ToMainMenu(host);
            MessageBoxClass box = host.Do(g => g.MessageBoxHander);
            // The test thread is not the game's thread, as the network and physics threads are not.
            box.NewMsg("first", "one");
            box.NewMsg("second", "two");
            box.NewMsg("third", "three");

            foreach (string title in new[] { "first", "second", "third" })
            {
                Assert.True(host.WaitFor(g => g.MessageBoxHander.Is_Showing_Msg, 5), "no box for " + title);
                Assert.Equal(title, host.Do(g => g.MessageBoxHander.Title));
                host.Press(Buttons.A);
            }
            host.Frames(5);
            Assert.Equal("", Showing(host));
            Assert.Equal("mainmenu", host.Do(g => g.Menus.CurrentMenu));
        }

        [Fact]
        public void TheSelectedMenuButtonPulsesAndTheHighlightMovesWithTheSelection()
        {
            var host = GameHost.Instance;
            Navigation.ToMainMenu(host);
            Assert.Equal(0, host.Do(g => g.Menus.ButtonHander.Current_Option));
            host.Press(Buttons.DPadRight);
            Assert.Equal(1, host.Do(g => g.Menus.ButtonHander.Current_Option));

            // Over two seconds the new selection grows and turns gold, then shrinks back (Reverse);
            // the old one fades back to plain white at normal size and stays there (a one-shot).
            // Sampled until that is seen: under load the game runs several updates per sample.
            var scales = new List<float>();
            float minBlue = 255;
            for (int i = 0; i < 240 && !(scales.Count > 0 && scales.Last() < scales.Max() - 0.05f && minBlue < 60); i++)
            {
                Vector3 s = host.Do(g => new Vector3(g.Menus.ButtonHander.TextAni[1]._Text_Animation[0].Scale,
                    g.Menus.ButtonHander.TextAni[1]._Text_Animation[0].Colour.B, 0));
                scales.Add(s.X);
                minBlue = System.Math.Min(minBlue, s.Y);
            }
            Assert.True(scales.Max() > 1.15f, "the selected button did not grow");
            Assert.True(scales.Last() < scales.Max() - 0.05f, "the selected button did not shrink back");
            Assert.True(minBlue < 60, "the selected button did not turn gold");
            host.Do(g =>
            {
                var old = g.Menus.ButtonHander.TextAni[0]._Text_Animation[0];
                Assert.Equal(1f, old.Scale);
                Assert.Equal(Color.White, old.Colour);
                return 0;
            });

            host.Press(Buttons.DPadLeft);
            Assert.Equal(0, host.Do(g => g.Menus.ButtonHander.Current_Option));
            Assert.True(host.WaitFor(g => g.Menus.ButtonHander.TextAni[0]._Text_Animation[0].Scale > 1.1f, 60), "the highlight did not move back");
        }
    }
}
