// Stands in for ProjectMercury.Emitters.RectEmitter of the Mercury particle library: releases
// inside a Width x Height rectangle centred on the trigger point (on its border only when Frame
// is set), in random directions.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Emitters
{
    public class RectEmitter : Emitter
    {
        public float Width;
        public float Height;
        public bool Frame;

        internal override void GetOffsetAndDirection(out Vector2 offset, out Vector2 direction)
        {
            offset = new Vector2(((float)Random.NextDouble() - 0.5f) * Width, ((float)Random.NextDouble() - 0.5f) * Height);
            if (Frame)
            {
                if (Random.Next(2) == 0)
                    offset.X = Random.Next(2) == 0 ? -Width / 2 : Width / 2;
                else
                    offset.Y = Random.Next(2) == 0 ? -Height / 2 : Height / 2;
            }
            direction = RandomDirection();
        }
    }
}
