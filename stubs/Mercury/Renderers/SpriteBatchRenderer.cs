// Stands in for ProjectMercury.Renderers.SpriteBatchRenderer of the Mercury particle library: draws
// the live particles of an emitter with its texture (centred, scaled to ReleaseScale pixels wide),
// colour, opacity and rotation, through its own SpriteBatch with the emitter's blend mode.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Emitters;

namespace ProjectMercury.Renderers
{
    public class SpriteBatchRenderer
    {
        public IGraphicsDeviceService GraphicsDeviceService;

        SpriteBatch spriteBatch;

        public void LoadContent(ContentManager content)
        {
            spriteBatch = new SpriteBatch(GraphicsDeviceService.GraphicsDevice);
        }

        public void RenderEffect(ParticleEffect effect)
        {
            Matrix transform = Matrix.Identity;
            RenderEffect(effect, ref transform);
        }

        public void RenderEffect(ParticleEffect effect, ref Matrix transform)
        {
            for (int i = 0; i < effect.Count; i++)
                RenderEmitter(effect[i], ref transform);
        }

        public void RenderEmitter(Emitter emitter, ref Matrix transform)
        {
            Texture2D texture = emitter.ParticleTexture;
            if (texture == null || emitter.ActiveCount == 0)
                return;
            Vector2 origin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            // Additive is the only EmitterBlendMode.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive, null, null, null, null, transform);
            lock (emitter.Sync)
            {
                for (int i = 0; i < emitter.ActiveCount; i++)
                {
                    Particle particle = emitter.Particles[i];
                    spriteBatch.Draw(texture, particle.Position, null, new Color(particle.Colour) * particle.Opacity,
                        particle.Rotation, origin, particle.Scale / texture.Width, SpriteEffects.None, 0f);
                }
            }
            spriteBatch.End();
        }
    }
}
