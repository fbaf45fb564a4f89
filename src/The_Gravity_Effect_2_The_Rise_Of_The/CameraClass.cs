using System;
using Microsoft.Xna.Framework;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// The game camera. pos is the world position of the screen's top-left corner, so everything
    /// is drawn at its world position minus pos. It is a field because callers pass it by ref.
    /// </summary>
    public class CameraClass
    {
        public Vector2 pos;
        public float Rotation = 0;

        // The level's camera limits for pos, set when a level loads. An axis whose max is not
        // above its min (an unset 0,0,0,0 level) is not limited.
        public int CamaraBoundryLeft = 0;
        public int CamaraBoundryUp = 0;
        public int CamaraBoundryRight = 0;
        public int CamaraBoundryDown = 0;

        Rectangle ViewPort;
        Vector2 Smoothed; //the followed position before the shake is added
        bool Snap = true; //the next Update jumps straight to its target
        float Shake = 0;
        Random Rd = new Random();

        public CameraClass(Vector2 startPos, Rectangle viewPort)
        {
            pos = startPos;
            Smoothed = startPos;
            ViewPort = viewPort;
        }

        /// <summary>
        /// Moves the camera a quarter of the way toward putting target at the view's centre (the
        /// point the view rotates about), keeps it inside the level's limits and adds any shake.
        /// </summary>
        public void Update(Vector2 target)
        {
            Vector2 goal = target - new Vector2(ViewPort.Width / 2, ViewPort.Height / 2);
            if (Snap)
            {
                Smoothed = goal;
                Snap = false;
            }
            else
                Smoothed += (goal - Smoothed) * 0.25f;

            if (CamaraBoundryRight > CamaraBoundryLeft)
                Smoothed.X = MathHelper.Clamp(Smoothed.X, CamaraBoundryLeft, CamaraBoundryRight);
            if (CamaraBoundryDown > CamaraBoundryUp)
                Smoothed.Y = MathHelper.Clamp(Smoothed.Y, CamaraBoundryUp, CamaraBoundryDown);

            Vector2 p = Smoothed;
            if (Shake > 0.5f)
            {
                p.X += ((float)Rd.NextDouble() * 2 - 1) * Shake;
                p.Y += ((float)Rd.NextDouble() * 2 - 1) * Shake;
                Shake *= 0.9f;
            }
            else
                Shake = 0;
            pos = p;
        }

        /// <summary>
        /// Eases Rotation toward targetRotation by rate of the gap each call.
        /// </summary>
        public void RotateTo(float rate, float targetRotation)
        {
            Rotation += (targetRotation - Rotation) * rate;
        }

        /// <summary>
        /// Shakes the view by up to amount pixels, dying away over the next updates.
        /// </summary>
        public void ShakeCam(int amount)
        {
            Shake = amount;
        }

        /// <summary>
        /// Stops the camera easing toward the target, so the next Update snaps to it (used when
        /// the level restarts).
        /// </summary>
        public void BreakPan()
        {
            Snap = true;
        }
    }
}
