using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace BikeGame.Tests
{
    /// <summary>
    /// Starts the program as the README does, in its own process on the same display, and
    /// drives it as a player would, with xdotool.
    /// </summary>
    public class ProgramTests
    {
        static string Run(string file, string args)
        {
            var p = Process.Start(new ProcessStartInfo(file, args) { RedirectStandardOutput = true, UseShellExecute = false });
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output.Trim();
        }

        [Fact]
        public void QQuitsTheGameAndEndsTheProcess()
        {
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "BikeGame.dll") + "\"") { UseShellExecute = false };
            start.Environment["BIKEGAME_SAVE_DIR"] = Path.Combine(GameHost.SaveDir, "quit");
            using (Process game = Process.Start(start))
            {
                try
                {
                    string window = "";
                    for (int i = 0; i < 60 && window == ""; i++)
                    {
                        Thread.Sleep(500);
                        window = Run("xdotool", "search --pid " + game.Id + " --name BikeGame");
                    }
                    Assert.NotEqual("", window);
                    window = window.Split('\n')[0];
                    // Q is read once loading has finished, so keep pressing it until the game ends.
                    for (int i = 0; i < 60 && !game.HasExited; i++)
                    {
                        Run("xdotool", "keydown --window " + window + " q");
                        Thread.Sleep(200);
                        Run("xdotool", "keyup --window " + window + " q");
                        game.WaitForExit(800);
                    }
                    Assert.True(game.HasExited, "the game did not end on Q");
                    Assert.Equal(0, game.ExitCode);
                }
                finally
                {
                    if (!game.HasExited) game.Kill();
                }
            }
        }
    }
}
