// Stands in for ProjectMercury.Emitters.Emitter of the Mercury particle library: releases particles
// on Trigger, moves and ages them on Update and drops them after Term seconds. The base emitter
// releases from a point in random directions. Trigger, Update and rendering come from different
// threads, so each emitter locks its particle array.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Modifiers;

namespace ProjectMercury.Emitters
{
    public enum EmitterBlendMode
    {
        Additive
    }

    internal struct Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector3 Colour;
        public float Opacity;
        public float Scale;
        public float Rotation;
        public float Age;
    }

    public class Emitter
    {
        public string Name;
        public int Budget;
        public float Term;
        public int ReleaseQuantity;
        public VariableFloat ReleaseSpeed;
        public VariableFloat3 ReleaseColour;
        public VariableFloat ReleaseOpacity;
        public VariableFloat ReleaseScale;
        public VariableFloat ReleaseRotation;
        public string ParticleTextureAssetName;
        public Texture2D ParticleTexture;
        public ModifierCollection Modifiers = new ModifierCollection();
        public EmitterBlendMode BlendMode;

        internal readonly object Sync = new object();
        internal Particle[] Particles;
        internal int ActiveCount;
        internal Random Random = new Random();

        /// <summary>Makes room for Budget particles; any live particles are dropped.</summary>
        public void Initialise()
        {
            lock (Sync)
            {
                Particles = new Particle[Budget];
                ActiveCount = 0;
            }
        }

        public void LoadContent(ContentManager content)
        {
            if (!string.IsNullOrEmpty(ParticleTextureAssetName))
                ParticleTexture = content.Load<Texture2D>(ParticleTextureAssetName);
        }

        /// <summary>Releases ReleaseQuantity particles at a world point, as far as Budget allows.</summary>
        public void Trigger(Vector2 position)
        {
            lock (Sync)
            {
                if (Particles == null)
                    return;
                for (int i = 0; i < ReleaseQuantity && ActiveCount < Particles.Length; i++)
                {
                    Vector2 offset, direction;
                    GetOffsetAndDirection(out offset, out direction);
                    Particle particle;
                    particle.Position = position + offset;
                    particle.Velocity = direction * ReleaseSpeed.Sample(Random);
                    particle.Colour = ReleaseColour.Value;
                    particle.Opacity = MathHelper.Clamp(ReleaseOpacity.Sample(Random), 0f, 1f);
                    particle.Scale = ReleaseScale.Sample(Random);
                    particle.Rotation = ReleaseRotation.Sample(Random);
                    particle.Age = 0f;
                    Particles[ActiveCount++] = particle;
                }
            }
        }

        public void Update(float deltaSeconds)
        {
            lock (Sync)
            {
                int i = 0;
                while (i < ActiveCount)
                {
                    Particles[i].Age += deltaSeconds;
                    if (Particles[i].Age >= Term)
                    {
                        Particles[i] = Particles[--ActiveCount];
                        continue;
                    }
                    float age = Particles[i].Age / Term;
                    for (int m = 0; m < Modifiers.Count; m++)
                        Modifiers[m].Process(deltaSeconds, age, ref Particles[i]);
                    Particles[i].Position += Particles[i].Velocity * deltaSeconds;
                    i++;
                }
            }
        }

        /// <summary>Same as Update(elapsedSeconds); the total game time is not needed.</summary>
        public void Update(float totalSeconds, float elapsedSeconds)
        {
            Update(elapsedSeconds);
        }

        internal void KillParticles()
        {
            lock (Sync)
                ActiveCount = 0;
        }

        /// <summary>Where a new particle starts, relative to the trigger point, and its unit direction.</summary>
        internal virtual void GetOffsetAndDirection(out Vector2 offset, out Vector2 direction)
        {
            offset = Vector2.Zero;
            direction = RandomDirection();
        }

        internal Vector2 RandomDirection()
        {
            float angle = (float)Random.NextDouble() * MathHelper.TwoPi;
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
    }
}
