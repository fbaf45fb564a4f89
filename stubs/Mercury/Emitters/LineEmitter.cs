// Stands in for ProjectMercury.Emitters.LineEmitter of the Mercury particle library: releases along
// a line of Length pixels at Angle (radians) centred on the trigger point. With Rectilinear set the
// particles move at right angles to the line (to both sides when EmitBothWays is set), else in
// random directions.
using System;
using Microsoft.Xna.Framework;

namespace ProjectMercury.Emitters
{
    public class LineEmitter : Emitter
    {
        public int Length;
        public float Angle;
        public bool Rectilinear;
        public bool EmitBothWays;

        internal override void GetOffsetAndDirection(out Vector2 offset, out Vector2 direction)
        {
            Vector2 along = new Vector2((float)Math.Cos(Angle), (float)Math.Sin(Angle));
            offset = along * Length * ((float)Random.NextDouble() - 0.5f);
            if (Rectilinear)
            {
                direction = new Vector2(-along.Y, along.X);
                if (EmitBothWays && Random.Next(2) == 0)
                    direction = -direction;
            }
            else
                direction = RandomDirection();
        }
    }
}
