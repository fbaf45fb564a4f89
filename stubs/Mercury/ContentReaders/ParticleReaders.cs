// Stands in for the Mercury particle library's content readers: reads the placeholder particle XNB
// files (format agreed in the project notes: an emitter count, then per emitter its kind, Budget,
// Term, ReleaseQuantity, ReleaseSpeed and texture asset name). The files carry nothing else, so
// every loaded emitter is released white, opaque and 32 +/- 16 pixels wide, and gets an
// OpacityModifier that fades it out over its Term.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;

namespace ProjectMercury.ContentReaders
{
    public class ParticleEffectReader : ContentTypeReader<ParticleEffect>
    {
        protected override ParticleEffect Read(ContentReader input, ParticleEffect existingInstance)
        {
            ParticleEffect effect = new ParticleEffect();
            int count = input.ReadInt32();
            for (int i = 0; i < count; i++)
                effect.Add(EmitterReader.ReadEmitter(input));
            return effect;
        }
    }

    public class EmitterReader : ContentTypeReader<Emitter>
    {
        protected override Emitter Read(ContentReader input, Emitter existingInstance)
        {
            return ReadEmitter(input);
        }

        internal static Emitter ReadEmitter(ContentReader input)
        {
            string kind = input.ReadString();
            Emitter emitter;
            switch (kind)
            {
                case "Point": emitter = new Emitter(); break;
                case "Cone": emitter = new ConeEmitter(); break;
                case "Circle": emitter = new CircleEmitter(); break;
                case "Line": emitter = new LineEmitter(); break;
                case "Rect": emitter = new RectEmitter(); break;
                default: throw new ContentLoadException("Unknown emitter kind " + kind);
            }
            emitter.Name = kind;
            emitter.Budget = input.ReadInt32();
            emitter.Term = input.ReadSingle();
            emitter.ReleaseQuantity = input.ReadInt32();
            float speed = input.ReadSingle();
            emitter.ReleaseSpeed = new VariableFloat { Value = speed * 0.75f, Variation = speed * 0.25f };
            emitter.ParticleTextureAssetName = input.ReadString();
            emitter.ReleaseColour = new VariableFloat3 { Value = Vector3.One };
            emitter.ReleaseOpacity = 1f;
            emitter.ReleaseScale = new VariableFloat { Value = 32, Variation = 16 };
            emitter.ReleaseRotation = new VariableFloat { Value = 0, Variation = MathHelper.Pi };
            emitter.Modifiers.Add(new OpacityModifier { Initial = 1f, Ultimate = 0f });
            return emitter;
        }
    }
}
