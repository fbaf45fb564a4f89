using Microsoft.Xna.Framework;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// A gravity field; Game1 applies it. A rect field adds gravity inside rect. A circle field
    /// (RectField false) pulls toward rect's X,Y (also CirPos) with Strength, out to a radius of
    /// rect.Width / 2. TimeOfFlip > 0 counts down in ms while on and then flips on.
    /// </summary>
    public class GravityFieldClass
    {
        public Rectangle rect;
        public Vector2 CirPos;
        public Vector2 gravity;
        public bool RectField;
        public bool on;
        public float Strength;
        public bool RotateCam;
        public bool Visible;
        public float TimeOfFlip;
    }
}
