// Stands in for ProjectMercury.ParticleEffect of the Mercury particle library: a list of emitters
// that the game loads from Content, initialises, triggers, updates and renders as one.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ProjectMercury.Emitters;

namespace ProjectMercury
{
    public class ParticleEffect : List<Emitter>
    {
        public void Initialise()
        {
            for (int i = 0; i < Count; i++)
                this[i].Initialise();
        }

        public void LoadContent(ContentManager content)
        {
            for (int i = 0; i < Count; i++)
                this[i].LoadContent(content);
        }

        public void Trigger(Vector2 position)
        {
            for (int i = 0; i < Count; i++)
                this[i].Trigger(position);
        }

        public void Update(float deltaSeconds)
        {
            for (int i = 0; i < Count; i++)
                this[i].Update(deltaSeconds);
        }

        /// <summary>
        /// Kills the live particles and keeps the emitters. The game clears an effect at level
        /// start and then gets the same cached instance back from Content, so removing the
        /// emitters (List.Clear) would leave that effect empty for good.
        /// </summary>
        public new void Clear()
        {
            for (int i = 0; i < Count; i++)
                this[i].KillParticles();
        }
    }
}
