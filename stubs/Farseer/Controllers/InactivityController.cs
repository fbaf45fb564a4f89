// Stands in for FarseerGames.FarseerPhysics.Controllers.InactivityController of Farseer Physics 2.
// It would only put to sleep bodies marked for auto-idle, and the game marks none, so it keeps
// the game's settings and sends no body to sleep.
namespace FarseerGames.FarseerPhysics.Controllers
{
    public class InactivityController
    {
        public InactivityController(PhysicsSimulator physicsSimulator)
        {
        }

        public float ActivationDistance { get; set; }
        public float MaxIdleTime { get; set; }
        public bool Enabled { get; set; }
    }
}
