// Stands in for the Joint and Spring base classes of Farseer Physics 2 (FarseerGames.FarseerPhysics.Dynamics).
// A joint is solved by sequential impulses; its accumulated impulse is kept between steps
// (warm start). A joint is skipped while either body is out of the simulator or disabled.
namespace FarseerGames.FarseerPhysics.Dynamics
{
    public abstract class Joint
    {
        internal Body body1, body2;

        protected Joint()
        {
            BiasFactor = 0.2f;
        }

        // Added to the constraint's effective mass: 0 is rigid, larger values let it give.
        public float Softness { get; set; }

        // Share of the position error corrected per step.
        public float BiasFactor { get; set; }

        internal bool Active { get { return body1.Active && body2.Active; } }

        internal abstract void PreStep(float invDt);

        internal abstract void ApplyImpulse();
    }

    public abstract class Spring
    {
    }
}
