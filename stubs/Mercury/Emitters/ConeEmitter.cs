// Stands in for ProjectMercury.Emitters.ConeEmitter of the Mercury particle library: releases from
// the trigger point into a cone. The game sets no cone settings, so the cone points up and
// spreads 45 degrees.
using System;
using Microsoft.Xna.Framework;

namespace ProjectMercury.Emitters
{
    public class ConeEmitter : Emitter
    {
        const float Direction = -MathHelper.PiOver2;
        const float ConeAngle = MathHelper.PiOver4;

        internal override void GetOffsetAndDirection(out Vector2 offset, out Vector2 direction)
        {
            float angle = Direction + ConeAngle * ((float)Random.NextDouble() - 0.5f);
            offset = Vector2.Zero;
            direction = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
    }
}
