/*
 * Turns the first gamepad's state and the keyboard into calls on the player's bike, once per call
 * of ProccessPlayerInput. The preset byte picks one of four pad layouts. After that, the keyboard,
 * D-pad and left thumbstick are read the same way for every preset, so pad and keyboard input add
 * up within one frame. Inisilize must run first, because every method reads the shared Parent
 * reference for the pad, keyboard, player and game mode.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public static class ControlesPresset 
    {

        /// <summary>
        /// Set only by Inisilize; every other method dereferences it without a check.
        /// </summary>
        private static Game1 Parent;

        public static void Inisilize(Game1 theparent)
        {
            Parent = theparent;

        }

        /// <summary>
        /// Holds the last preset passed to ProccessPlayerInput; nothing else reads it.
        /// </summary>
        static byte PresetNubmer = 0;
        /// <summary>
        /// Milliseconds that the left trigger may keep braking a stopped wheel in PresetFour before
        /// it switches to reverse. It starts at 1000, but every trigger release sets it to 500.
        /// </summary>
        static float StopedTimer = 1000;

        /// <summary>
        /// Analogue layout: the left trigger brakes with its pressure, the right trigger
        /// accelerates with its pressure, X boosts and B reverses. Releasing the left trigger
        /// clears the player's _Is_Reversing flag.
        /// </summary>
        private static void PresetOne()
        {
            if (Parent.Pad1.Triggers.Left > 0.04f)
            {
                Parent.Player1.Break(Parent.Pad1.Triggers.Left);
            }
            else
            {
                Parent.Player1._Is_Reversing = false;
            }
            if (Parent.Pad1.Buttons.X == ButtonState.Pressed)
            {
                Parent.Player1.Boost();
            }
            // In long-jump mode the right trigger does nothing; the same rule guards acceleration
            // in every preset and on the keyboard.
            if (!Parent.GameMode_LongJump)
            {
                if (Parent.Pad1.IsConnected && Parent.Pad1.Triggers.Right > 0.1f)
                {
                    Parent.Player1.Accelerate(Parent.Pad1.Triggers.Right);
                }
            }
            if (Parent.Pad1.IsConnected)
            {
                if (Parent.Pad1.Buttons.B == ButtonState.Pressed)
                {
                    Parent.Player1.Reverse();
                }

            }

        }

        /// <summary>
        /// Swaps the roles used in the first layout: the left trigger past 0.04 calls Reverse and B
        /// brakes at full strength. Here _Is_Reversing is cleared when B is up, not when the
        /// trigger is released.
        /// </summary>
        private static void PresetTwo()
        {
            if (Parent.Pad1.Triggers.Left > 0.04f)
            {
                Parent.Player1.Reverse();
            }
            if (Parent.Pad1.Buttons.X == ButtonState.Pressed)
            {
                Parent.Player1.Boost();
            }
            if (!Parent.GameMode_LongJump)
            {
                if (Parent.Pad1.IsConnected && Parent.Pad1.Triggers.Right > 0.1f)
                {
                    Parent.Player1.Accelerate(Parent.Pad1.Triggers.Right);
                }
            }

            if (Parent.Pad1.IsConnected)
            {
                if (Parent.Pad1.Buttons.B == ButtonState.Pressed)
                {


                    Parent.Player1.Break(1);
                }
                else { Parent.Player1._Is_Reversing = false; }

            }

        }

        /// <summary>
        /// Button layout: X brakes at full strength, A accelerates at full strength, B reverses,
        /// and the right trigger only boosts once pressed past halfway (0.5).
        /// </summary>
        private static void PresetThree()
        {
            if (Parent.Pad1.Buttons.X == ButtonState.Pressed)
            {
                Parent.Player1.Break(1);
            }
            else
            {
                Parent.Player1._Is_Reversing = false;
            }

            if (Parent.Pad1.Triggers.Right > 0.5f)
            {
                Parent.Player1.Boost();
            }

            if (!Parent.GameMode_LongJump)
            {
                if (Parent.Pad1.IsConnected && Parent.Pad1.Buttons.A == ButtonState.Pressed)
                {
                    Parent.Player1.Accelerate(1);
                }
            }
            if (Parent.Pad1.IsConnected)
            {
                if (Parent.Pad1.Buttons.B == ButtonState.Pressed) 
                {
                    Parent.Player1.Reverse();
                }
            }

        }


        /// <summary>
        /// The left trigger brakes first and turns into reverse once the bike has been held still
        /// long enough, so one trigger covers both.
        /// </summary>
        private static void PresetFour()
        {
            if (Parent.Pad1.Triggers.Left > 0.04f)
            {

                // Braking continues while time remains and Wheel1 is not already spinning at -0.1
                // or below; otherwise the else branch reverses.
                if (StopedTimer > 0 && Parent.Player1.Wheel1_body.AngularVelocity > -0.1f)
                {
                    Parent.Player1.Break(Parent.Pad1.Triggers.Left);

                    // The timer drains only while the wheel is nearly still (absolute angular
                    // velocity under 0.1), by this frame's elapsed milliseconds. At about 16.7 ms
                    // per frame, the 500 ms budget lasts about 30 frames before Reverse takes
                    // over.
                    if (Math.Abs(Parent.Player1.Wheel1_body.AngularVelocity) < 0.1f)
                    {
                        StopedTimer -= (float)Parent.GloableTimeSpan.ElapsedGameTime.TotalMilliseconds;
                    }
                }
                else
                {
                    Parent.Player1.Reverse();

                }

            }
            else
            {
                Parent.Player1._Is_Reversing = false;

                // Refills the budget so the next press brakes again before reversing.
                StopedTimer = 500;
            }
            if (Parent.Pad1.Buttons.X == ButtonState.Pressed)
            {
                Parent.Player1.Boost();
            }

            if (!Parent.GameMode_LongJump)
            {
                if (Parent.Pad1.IsConnected && Parent.Pad1.Triggers.Right > 0.1f)
                {
                    Parent.Player1.Accelerate(Parent.Pad1.Triggers.Right);
                }
            }

        }

        /// <summary>
        /// Any preset value above 2 falls through to PresetFour.
        /// </summary>
        public static void ProccessPlayerInput(byte preset)
        {

            PresetNubmer = preset;
            if (PresetNubmer == 0)
            {
                
                PresetOne();

            }
            else if (PresetNubmer == 1)
            {

                PresetTwo();

            }
            else if (PresetNubmer == 2)
            {

                PresetThree();

            }
            else
            {

                PresetFour();

            }

            //Keyboard control
            if (Parent.kb.IsKeyDown(Keys.Back))
            {
                Parent.Player1.Reverse();
            }
            if (Parent.kb.IsKeyDown(Keys.LeftShift) | Parent.kb.IsKeyDown(Keys.RightShift))
            {
                Parent.Player1.Boost();
            }
            if (!Parent.GameMode_LongJump && Parent.kb.IsKeyDown(Keys.Up))
            {
                Parent.Player1.Accelerate(1);
            }

            // The D-pad and arrow keys flip at a fixed rate, while the thumbstick below passes its
            // X deflection to Flip; if both are held, both calls happen in the same frame.
            if (Parent.kb.IsKeyDown(Keys.Left) || Parent.Pad1.DPad.Left == ButtonState.Pressed)
            {
                Parent.Player1.FlipLeft();

            }
            if (Parent.kb.IsKeyDown(Keys.Right) || Parent.Pad1.DPad.Right == ButtonState.Pressed)
            {

                Parent.Player1.FlipRight();

            }

            if (Parent.Pad1.IsConnected)
            {
                // 0.1 acts as a dead zone so a resting stick does not call Flip.
                if (Math.Abs(Parent.Pad1.ThumbSticks.Left.X) > 0.1f)
                {
                    Parent.Player1.Flip(Parent.Pad1.ThumbSticks.Left.X);
                }
            }




        }

    }
}
