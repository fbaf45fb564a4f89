// Stands in for ProjectMercury.Emitters.CircleEmitter of the Mercury particle library: releases
// inside a circle of Radius around the trigger point (on its edge when Ring is set), moving
// outward when Radiate is set, else in random directions.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Emitters
{
    public class CircleEmitter : Emitter
    {
        public float Radius;
        public bool Ring;
        public bool Radiate;

        internal override void GetOffsetAndDirection(out Vector2 offset, out Vector2 direction)
        {
            Vector2 outward = RandomDirection();
            offset = outward * (Ring ? Radius : Radius * (float)Random.NextDouble());
            direction = Radiate ? outward : RandomDirection();
        }
    }
}
