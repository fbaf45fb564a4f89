// Stands in for FarseerGames.FarseerPhysics.Factories.SpringFactory of Farseer Physics 2. The
// game imports its namespace but makes no spring, so it is empty.
namespace FarseerGames.FarseerPhysics.Factories
{
    public class SpringFactory
    {
    }
}
