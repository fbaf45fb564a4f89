// Stands in for FarseerGames.FarseerPhysics.Dynamics.Springs.LinearSpring of Farseer Physics 2.
// The game only declares fields of this type and never creates one, so it has no behaviour.
namespace FarseerGames.FarseerPhysics.Dynamics.Springs
{
    public class LinearSpring : Spring
    {
    }
}
