// Stands in for the modifiers of the Mercury particle library (ProjectMercury.Modifiers): each one
// changes every live particle of its emitter on Update.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ProjectMercury.Emitters;

namespace ProjectMercury.Modifiers
{
    public abstract class Modifier
    {
        /// <summary>age runs from 0 at release to 1 at the end of the emitter's Term.</summary>
        internal abstract void Process(float deltaSeconds, float age, ref Particle particle);
    }

    public class ModifierCollection : List<Modifier>
    {
    }

    /// <summary>Fades the colour from InitialColour to UltimateColour over the particle's life.</summary>
    public class ColourModifier : Modifier
    {
        public Vector3 InitialColour;
        public Vector3 UltimateColour;

        internal override void Process(float deltaSeconds, float age, ref Particle particle)
        {
            particle.Colour = Vector3.Lerp(InitialColour, UltimateColour, age);
        }
    }

    /// <summary>Fades the opacity from Initial to Ultimate over the particle's life.</summary>
    public class OpacityModifier : Modifier
    {
        public float Initial;
        public float Ultimate;

        internal override void Process(float deltaSeconds, float age, ref Particle particle)
        {
            particle.Opacity = MathHelper.Lerp(Initial, Ultimate, age);
        }
    }

    /// <summary>Accelerates the particles by Gravity (pixels per second squared).</summary>
    public class LinearGravityModifier : Modifier
    {
        public Vector2 Gravity;

        internal override void Process(float deltaSeconds, float age, ref Particle particle)
        {
            particle.Velocity += Gravity * deltaSeconds;
        }
    }
}
