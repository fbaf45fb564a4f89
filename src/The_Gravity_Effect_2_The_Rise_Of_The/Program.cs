using System;
using XnaStubs;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application. The virtual Xbox controller stands in for the
        /// pad the game pauses without; it sits idle, so the game is played on the keyboard.
        /// </summary>
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                VirtualXboxController.Attach();
                game.Run();
            }
        }
    }
}
