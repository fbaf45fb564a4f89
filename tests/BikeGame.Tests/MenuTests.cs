using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BikeGame.Tests
{
    public class MenuTests
    {
        [Fact]
        public void LoadingEndsOnTheTitleScreen()
        {
            var host = GameHost.Instance;
            Assert.True(host.Do(g => g.Menus != null && g.Player1 != null));
            Assert.True(Guide.IsTrialMode);
        }
    }
}
