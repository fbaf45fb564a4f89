using Microsoft.Xna.Framework;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// A backdrop picture (TexturePack.BackDropTextures[imgid]) that Game1 draws at Pos. Layer is
    /// its parallax factor: up to 1 it is behind the tiles, above 1 in front. A locked axis keeps
    /// the other axis's factor at 1.
    /// </summary>
    public class backdropclass
    {
        public Vector2 Pos;
        public int imgid;
        public float Layer;
        public bool LockXAxis;
        public bool LockYAxis;
    }
}
