// A device stand-in for an Xbox 360 controller: a virtual game controller attached through SDL's
// virtual joystick API, in the SDL2 library that the MonoGame package ships. The game pauses while
// its pad is not connected, and no physical pad exists here. It sits idle, so the game is played on
// the keyboard; Press and Release set its buttons (for tests), which MonoGame's GamePad.GetState
// reports once a frame has pumped SDL's events. Attach it after the Game is constructed (that starts
// SDL) and before Run.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;

namespace XnaStubs
{
    public sealed class VirtualXboxController
    {
        // The name under which MonoGame loads SDL2 on Linux.
        private const string Sdl = "libSDL2-2.0.so.0";
        private const int SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;

        [DllImport(Sdl)]
        private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport(Sdl)]
        private static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(Sdl)]
        private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        [DllImport(Sdl)]
        private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        [DllImport(Sdl)]
        private static extern IntPtr SDL_GetError();

        private readonly IntPtr joystick;

        private VirtualXboxController(IntPtr joystick)
        {
            this.joystick = joystick;
        }

        // SDL maps a virtual game controller's axes and buttons in SDL_GameControllerAxis and
        // SDL_GameControllerButton order: 6 axes (sticks, then triggers) and 15 buttons (A to DPad right).
        public static VirtualXboxController Attach()
        {
            int deviceIndex = SDL_JoystickAttachVirtual(SDL_JOYSTICK_TYPE_GAMECONTROLLER, 6, 15, 0);
            if (deviceIndex < 0)
                throw new InvalidOperationException("SDL_JoystickAttachVirtual: " + Marshal.PtrToStringUTF8(SDL_GetError()));
            IntPtr joystick = SDL_JoystickOpen(deviceIndex);
            if (joystick == IntPtr.Zero)
                throw new InvalidOperationException("SDL_JoystickOpen: " + Marshal.PtrToStringUTF8(SDL_GetError()));
            return new VirtualXboxController(joystick);
        }

        // The triggers are axes 4 and 5; SDL reads an axis at its minimum as a released trigger.
        public void Press(Buttons button)
        {
            if (button == Buttons.LeftTrigger || button == Buttons.RightTrigger)
                SDL_JoystickSetVirtualAxis(joystick, button == Buttons.LeftTrigger ? 4 : 5, short.MaxValue);
            else
                SDL_JoystickSetVirtualButton(joystick, SdlButton(button), 1);
        }

        public void Release(Buttons button)
        {
            if (button == Buttons.LeftTrigger || button == Buttons.RightTrigger)
                SDL_JoystickSetVirtualAxis(joystick, button == Buttons.LeftTrigger ? 4 : 5, short.MinValue);
            else
                SDL_JoystickSetVirtualButton(joystick, SdlButton(button), 0);
        }

        private static int SdlButton(Buttons button)
        {
            switch (button)
            {
                case Buttons.A: return 0;
                case Buttons.B: return 1;
                case Buttons.X: return 2;
                case Buttons.Y: return 3;
                case Buttons.Back: return 4;
                case Buttons.Start: return 6;
                case Buttons.LeftStick: return 7;
                case Buttons.RightStick: return 8;
                case Buttons.LeftShoulder: return 9;
                case Buttons.RightShoulder: return 10;
                case Buttons.DPadUp: return 11;
                case Buttons.DPadDown: return 12;
                case Buttons.DPadLeft: return 13;
                case Buttons.DPadRight: return 14;
                default: throw new ArgumentException("No such button on the virtual controller: " + button);
            }
        }
    }
}
