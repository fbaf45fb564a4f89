// READY
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using The_Gravity_Effect_2_The_Rise_Of_The;
using Xunit;

namespace BikeGame.Tests
{
    /// <summary>
    /// Moves the shared game between screens through its own pad inputs, waiting on its own state.
    /// </summary>
    public static class Navigation
    {
        const int Long = 900;

        /// <summary>From any state back to the title screen, through the game's back and exit inputs.</summary>
        public static void ToTitle(GameHost host)
        {
            BackTo(host, "splashscreen");
        }

        /// <summary>ToTitle, then A on the title screen; returns when the main menu accepts input.</summary>
        public static void ToMainMenu(GameHost host)
        {
            ToTitle(host);
            host.Press(Buttons.A);
            Assert.True(host.WaitFor(g => g.Menus.CurrentMenu == "mainmenu", 60), "title screen did not open the main menu");
            // Let the sign-in and the profile load finish, so no box shows up later.
            Assert.True(host.WaitFor(g => !g.loadreq && !g.MessageBoxHander.Is_Showing_Msg && MenuReady(g), Long), "main menu never took input");
        }

        /// <summary>From anywhere to level select showing that set ("Normal", "crazy", "unhinged", "Games"),
        /// zoomed out and taking input; or with the game's message box showing when the set is locked.</summary>
        public static void OpenSet(GameHost host, string set)
        {
            string menu = host.Do(g => g.Menus.CurrentMenu);
            if (menu == "stageselect" || menu == "levelselect")
            {
                BackTo(host, "stageselect");
                Assert.True(host.WaitFor(g => MenuReady(g), Long), "stage select never took input");
            }
            else
            {
                ToMainMenu(host);
                Select(host, "Play");
                host.Press(Buttons.A);
                Assert.True(host.WaitFor(g => g.Menus.CurrentMenu == "stageselect" && MenuReady(g), Long), "stage select never took input");
            }
            Select(host, set);
            host.Press(Buttons.A);
            Assert.True(host.WaitFor(g => g.MessageBoxHander.Is_Showing_Msg
                || (g.Menus.CurrentMenu == "levelselect" && MenuReady(g) && g.Menus.TextureHandler.Scale < 1.6f), Long), "level select never took input");
        }

        /// <summary>In level select: selects that level and zooms in on its card.</summary>
        public static void PickLevel(GameHost host, string level)
        {
            Select(host, level);
            host.Press(Buttons.A);
            Assert.True(host.WaitFor(g => g.Menus.TextureHandler.Scale >= 1.6f && MenuReady(g), Long), "the level card did not zoom in");
        }

        /// <summary>From anywhere: opens the level with the current bike, closes the tutorial and returns
        /// when the bike waits at its start.</summary>
        public static void StartLevel(GameHost host, string set, string level)
        {
            OpenSet(host, set);
            Assert.False(host.Do(g => g.MessageBoxHander.Is_Showing_Msg), set + " is locked");
            PickLevel(host, level);
            host.Press(Buttons.A);
            Assert.True(host.WaitFor(g => g.Menus.SelectingBike && !g._Can_Operate, Long), "bike select did not open: " + host.Do(g => State(g)));
            host.Press(Buttons.A);
            Assert.True(host.WaitFor(g => g.GameMode && !g.Menus.SelectingBike && !g._Thread_LoadLevelStart && !g._Can_Operate, Long), "the level did not start: " + host.Do(g => State(g)));
            for (int i = 0; i < 20 && host.Do(g => g._Showing_Tutorial); i++)
                host.Press(Buttons.A);
            Assert.True(host.WaitFor(g => g.GameMode && !g._Showing_Tutorial && !g.MessageBoxHander.Is_Showing_Msg
                && !g._Thread_LoadLevelStart && !g._Can_Operate && g.Player1.Frame_body.IsStatic, 120), "the bike is not waiting at its start");
        }

        /// <summary>True when the menu's button list takes input: built, not rebuilding, lockout over.</summary>
        public static bool MenuReady(Game1 g)
        {
            MenuHanderClass bh = g.Menus.ButtonHander;
            return bh.Number_Of_Options > 0 && bh.InputCountDown < 0 && bh.DelayTimer == -10000;
        }

        /// <summary>Moves the selection with the D-pad to the button with that text.</summary>
        public static void Select(GameHost host, string text)
        {
            for (int i = 0; i < 40; i++)
            {
                int at = host.Do(g => g.Menus.ButtonHander.Current_Option);
                int to = host.Do(g => g.Menus.ButtonHander.Button_Texts.FindIndex(t => string.Equals(t, text, StringComparison.OrdinalIgnoreCase)));
                Assert.True(to >= 0, "no button " + text);
                if (at == to)
                    return;
                host.Press(to > at ? Buttons.DPadRight : Buttons.DPadLeft);
                host.WaitFor(g => g.Menus.ButtonHander.Current_Option != at, 30);
            }
            Assert.Fail("could not select " + text);
        }

        /// <summary>Steps back until no overlay shows and the menu is the target (or the title screen).</summary>
        static void BackTo(GameHost host, string target)
        {
            for (int i = 0; i < 60; i++)
            {
                string state = host.Do(g => State(g));
                switch (state)
                {
                    case "busy":
                        host.Frames(1);
                        break;
                    case "box":
                    case "submit":
                    case "tutorial":
                    case "elite":
                        host.Press(Buttons.A);
                        break;
                    case "paused":
                        host.Press(Buttons.X);
                        break;
                    case "presets":
                    case "bikeselect":
                    case "credits":
                    case "halloffame":
                        host.Press(Buttons.B);
                        break;
                    case "riding":
                        host.Press(Buttons.Start);
                        break;
                    default:
                        if (state == target || state == "splashscreen")
                        {
                            Assert.Equal(target, state);
                            return;
                        }
                        // Back is read only once a rebuild of the button list is over.
                        host.WaitFor(g => g.Menus.ButtonHander.DelayTimer <= 0, Long);
                        if (state == "levelselect")
                            host.WaitFor(g => g.Menus.TextureHandler.Scale < 1.6f || g.Menus.TextureHandler.ZoomIn, 60);
                        host.Press(Buttons.B);
                        break;
                }
            }
            Assert.Fail("could not get back to " + target + " from " + host.Do(g => State(g)));
        }

        static string State(Game1 g)
        {
            MenuClass m = g.Menus;
            if (g.MessageBoxHander.Is_Showing_Msg)
                return "box";
            if (g._Can_Operate || g._Thread_LoadLevelStart || g._Thread_Physics_LoadMapRequest)
                return "busy";
            if (m.SelectingBike)
                return "bikeselect";
            if (g.GameMode)
            {
                if (g.Update_Sumbit_Screen)
                    return "submit";
                if (g.InGameMenu)
                    return GameHost.Field<bool>(g, "ShowingControlePresets") ? "presets" : "paused";
                if (g._Showing_Tutorial)
                    return "tutorial";
                return "riding";
            }
            if (m.ShowEliteHallOfFame)
                return "elite";
            if (GameHost.Field<bool>(m, "DrawCredits"))
                return "credits";
            if (m.CurrentMenu == "levelselect" && m.showhalloffame)
                return "halloffame";
            return m.CurrentMenu;
        }
    }
}
