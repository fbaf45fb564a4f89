// Stands in for ProjectMercury.VariableFloat and VariableFloat3 of the Mercury particle library:
// a release value, sampled as Value +/- Variation.
using System;
using Microsoft.Xna.Framework;

namespace ProjectMercury
{
    public struct VariableFloat
    {
        public float Value;
        public float Variation;

        public static implicit operator VariableFloat(float value)
        {
            return new VariableFloat { Value = value };
        }

        internal float Sample(Random random)
        {
            return Value + Variation * ((float)random.NextDouble() * 2f - 1f);
        }
    }

    public struct VariableFloat3
    {
        public Vector3 Value;
    }
}
