/*
 * Builds the game's particle emitters and holds them in static fields that the rest of the program
 * shares. Several emitters are built inline when the class is first used, each with fixed shape,
 * colour, opacity, speed and budget settings. The rest are filled only by Create, which loads
 * seven effects from content, runs Initialise then LoadContent on each, and builds two arrays of
 * ten gravity-field emitters. Until Create runs, the loaded effects and both arrays are null, so
 * Create has to run before any code reads them.
 */
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;   
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class BuildEmiters
    {

       /// <summary>
       /// Holds ten rectangle emitters after Create, each with its own downward gravity modifier.
       /// Each Create call replaces the whole array.
       /// </summary>
       static public RectEmitter[] GravityFieldEmiters; 

           /// <summary>
           /// Holds ten circle emitters after Create. They share one set of settings but are
           /// separate instances with separate modifier objects.
           /// </summary>
           static public CircleEmitter[] CircleGravityFieldEmitters;

           /// <summary>
           /// This and the effect fields below stay null until Create assigns them from content.
           /// </summary>
           static public ParticleEffect ExsplotionEmitter;


        static public ParticleEffect DustCloudEmitter;
        static public ParticleEffect DustEmitter;

        static public ParticleEffect LavaEmitter;
        static public ParticleEffect LaveFall;

        static public ParticleEffect RockEmitter;

        static public ParticleEffect FlameEmitter;

        /// <summary>
        /// Built once at type initialisation. Ring true with Radius 300 places particles on the
        /// circle's edge, and a zero release speed leaves them where they appear until their
        /// one-second Term ends. With 40 particles per release and a Budget of 10000, about 250
        /// releases can be alive at once before the budget is reached.
        /// </summary>
        static public CircleEmitter TurretEmitter =
           new CircleEmitter
           {
               Name = "Emitter3",
               Modifiers =
               {
                   new ColourModifier 
                   {
                       InitialColour = new Vector3(0.8627451f,0.07843138f,0.2352941f),
                       UltimateColour = new Vector3(0.0f,0.7529412f,0.0f)
                   },
                   new OpacityModifier
                   {
                       Initial = 0.2f,
                       Ultimate = 0.05f
                   }
               },
               Budget = 10000,
               ReleaseQuantity = 40,
               Term = 1,
               Radius = 300,
               ParticleTextureAssetName = "FlowerBurst",
               Ring = true,
               Radiate = false,
               ReleaseColour = new VariableFloat3 { Value = new Vector3(0.8627451f, 0.07843138f, 0.2352941f) },
               ReleaseOpacity = new VariableFloat { Value = 0.2f },
               ReleaseRotation = new VariableFloat { Value = 0 },
               ReleaseScale = new VariableFloat { Value = 32, Variation = 16 },
               ReleaseSpeed = new VariableFloat { Value = 0, Variation = 0 },
               BlendMode = EmitterBlendMode.Additive
           };


        /// <summary>
        /// Releases 30 particles per trigger along a 100-unit line at Angle 0, moving at speed 40
        /// with a variation of 5. With a half-second Term and a Budget of 1000, roughly 33 releases
        /// fit at once.
        /// </summary>
        static public LineEmitter lineemitter =
         new LineEmitter
         {
             Name = "selectionemitter",
             Modifiers =
             {
                 new ColourModifier 
                 {
                     InitialColour = new Vector3(1.0f,1.0f,0.7529412f),
                     UltimateColour = new Vector3(0.0f,0.7529412f,0.0f)
                 },
                 new OpacityModifier
                 {
                     Initial = 0.2f,
                     Ultimate = 0.05f
                 }
             },
             Budget = 1000,
             ReleaseQuantity = 30,
             Term = 0.5f,
             Length = 100,
             Angle = 0,
             ParticleTextureAssetName = "FlowerBurst",
             Rectilinear = true,
             EmitBothWays = false,
             ReleaseColour = new VariableFloat3 { Value = new Vector3(0.8627451f, 0.07843138f, 0.2352941f) },
             ReleaseOpacity = new VariableFloat { Value = 0.2f },
             ReleaseRotation = new VariableFloat { Value = 0 },
             ReleaseScale = new VariableFloat { Value = 32, Variation = 16 },
             ReleaseSpeed = new VariableFloat { Value = 40, Variation = 5 },
             BlendMode = EmitterBlendMode.Additive
         };

        /// <summary>
        /// Frame false releases particles over the whole 150 by 150 area rather than only along its
        /// border. At 10 particles per release, a 0.5 second Term and a Budget of 1000, up to about
        /// 100 releases can overlap.
        /// </summary>
        static  public RectEmitter forceemitter =
      new RectEmitter
      {
          Name = "Emitter1", 
          Modifiers =
          {
              new ColourModifier 
              {
                  InitialColour = new Vector3(0.7529412f,0.0f,0.0f), UltimateColour = new Vector3(1f, 0.50192f, 1f)
              },
              new OpacityModifier
              {
                  Initial = 0.9f,
                  Ultimate = 0.5f
              }
          },
          Budget = 1000, 
          ReleaseQuantity = 10,
          Term = 0.5f,
          Width = 150,
          Height = 150,
          ParticleTextureAssetName = "FlowerBurst",
          Frame = false,
          ReleaseColour = new VariableFloat3 { Value = new Vector3(0.8627451f, 0.07843138f, 0.2352941f) },
          ReleaseOpacity = new VariableFloat { Value = 0.8f, Variation = 0.4f },
          ReleaseRotation = new VariableFloat { Value = 0 },
          ReleaseScale = new VariableFloat { Value = 32, Variation = 16 },
          ReleaseSpeed = new VariableFloat { Value = 50, Variation = 0 },
          BlendMode = EmitterBlendMode.Additive
 
     };


        /// <summary>
        /// Radius 10 with Radiate true sends particles outward from the centre at speed 5 with a
        /// variation of 5. Only 3 particles are released per trigger, so the Budget of 3000 covers
        /// about 1000 overlapping releases.
        /// </summary>
        static public CircleEmitter tokenemitter =
 new CircleEmitter
 {
      Name = "Emitter3",
      Modifiers =
      {
          new ColourModifier 
          {
              InitialColour = new Vector3(1f, 1f, 0.7529412f),
              UltimateColour = new Vector3(1f, 0.5019608f, 0f)
          },
          new OpacityModifier
          {
              Initial = 0.2f,
              Ultimate = 0.05f
          }
      },
      Budget = 3000, 
      ReleaseQuantity = 3,
      Term = 1f,
      Radius = 10.0f,
      ParticleTextureAssetName = "FlowerBurst",
      Ring = false,
      Radiate = true,
      ReleaseColour = new VariableFloat3 { Value = new Vector3(0.8627451f, 0.07843138f, 0.2352941f) },
      ReleaseOpacity = new VariableFloat { Value = 0.2f },
      ReleaseRotation = new VariableFloat { Value = 0 },
      ReleaseScale = new VariableFloat { Value = 32, Variation = 16 },
      ReleaseSpeed = new VariableFloat { Value = 5, Variation = 5 },
      BlendMode = EmitterBlendMode.Additive
 
 };


        /// <summary>
        /// Every Load reads from parent.Content, so the parent's ContentManager must be ready. Each
        /// effect gets Initialise before LoadContent, and that order holds for all seven effects.
        /// Asset paths are relative to the content root and all sit in the particals folder. The
        /// emitters built inline and the two arrays built here are not initialised by this method.
        /// </summary>
        static public void Create(Game1 parent)
        {

            FlameEmitter = parent.Content.Load<ParticleEffect>("particals\\flameemitter");
            FlameEmitter.Initialise();
            FlameEmitter.LoadContent(parent.Content);

            ExsplotionEmitter = parent.Content.Load<ParticleEffect>("particals\\exsplotion");
            ExsplotionEmitter.Initialise();
            ExsplotionEmitter.LoadContent(parent.Content);

            DustCloudEmitter = parent.Content.Load<ParticleEffect>("particals\\bikedust");
            DustCloudEmitter.Initialise();
            DustCloudEmitter.LoadContent(parent.Content);

            DustEmitter = parent.Content.Load<ParticleEffect>("particals\\hitgrounddust");
            DustEmitter.Initialise();
            DustEmitter.LoadContent(parent.Content);

            LavaEmitter = parent.Content.Load<ParticleEffect>("particals\\Lavatop");
            LavaEmitter.Initialise();
            LavaEmitter.LoadContent(parent.Content);

            LaveFall = parent.Content.Load<ParticleEffect>("particals\\Lava");
            LaveFall.Initialise();
            LaveFall.LoadContent(parent.Content);


            RockEmitter = parent.Content.Load<ParticleEffect>("particals\\Rockeffect");
            RockEmitter.Initialise();
            RockEmitter.LoadContent(parent.Content);

           // Each emitter gets fresh modifier instances and a distinct name, Emitterg0 to
           // Emitterg9, taken from the loop index. The LinearGravityModifier adds (0, 98) per
           // second to particle velocity, which pulls particles toward positive Y, down the screen
           // in XNA coordinates.
           GravityFieldEmiters = new RectEmitter[10];
            for(int i=0; i<10;i++)
                GravityFieldEmiters[i] =  new RectEmitter 
             {
                 Name = "Emitterg" + i.ToString(),
                 Modifiers =
                 {
                     new LinearGravityModifier { Gravity = new Vector2(0, 98) },
                     new ColourModifier 
                 {
                       InitialColour =  new Vector3(0.7529412f, 0.0f, 0.0f), UltimateColour = new Vector3(1f, 0.50192f, 1f)
                 },

                     new OpacityModifier
                    {
                        Initial = 1.0f, 
                        Ultimate = 0.8f
                     }

                 },
                 Budget = 20000,
                 ReleaseQuantity = 1,
                 Term = 1f,
                 Width = 100f,
                 Height = 100f,
                 ParticleTextureAssetName = "FlowerBurst",
                 Frame = false,
                 ReleaseColour = new VariableFloat3 { Value = new Vector3(0.7627451f, 0.04843138f, 0.1352941f) },
                 ReleaseOpacity = new VariableFloat { Value = 0.8f, Variation = 0.4f },
                 ReleaseRotation = new VariableFloat { Value = 0 },
                 ReleaseScale = new VariableFloat { Value = 32, Variation = 16 },
                 ReleaseSpeed = new VariableFloat { Value = 10, Variation = 10 },
                 BlendMode = EmitterBlendMode.Additive
             };

          // Radiate is true, yet the base release speed is -50. A negative speed sends a radiating
          // particle toward the centre instead of away from it. Sixty particles per release
          // against a Budget of 2000 allows about 33 overlapping releases with the 0.5 second
          // Term.
          CircleGravityFieldEmitters= new CircleEmitter[10];
            for(int i=0; i< 10; i++)
                CircleGravityFieldEmitters[i] =  new CircleEmitter
                 {
                      Name = "Emitter2", 
                      Modifiers =
                      {
                          new ColourModifier 
                          {
                              InitialColour = new Vector3(1.0f,0.5019608f, 0.5019608f),
                              UltimateColour = new Vector3(0.0f,0.7529412f,0.0f)
                          },
                          new OpacityModifier
                          {
                              Initial = 0.3f,
                              Ultimate = 0.1f
                          }
                      },
                      Budget = 2000,
                      ReleaseQuantity = 60,
                      Term = 0.5f,
                      Radius = 100.0f,
                      ParticleTextureAssetName = "FlowerBurst",
                      Ring = false,
                      Radiate = true,
                      ReleaseColour = new VariableFloat3 { Value = new Vector3(0.8627451f, 0.07843138f, 0.2352941f) },
                      ReleaseOpacity = new VariableFloat { Value = 0.3f },
                      ReleaseRotation = new VariableFloat { Value = 0 },
                      ReleaseScale = new VariableFloat { Value = 32, Variation = 16 },
                      ReleaseSpeed = new VariableFloat { Value = -50, Variation = 50 },
                      BlendMode = EmitterBlendMode.Additive
                 
                 };

        }
    }
}
