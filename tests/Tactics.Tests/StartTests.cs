using System.Linq;
using Xunit;

namespace Tactics.Tests
{
    [Collection("game")]
    public class StartTests
    {
        readonly GameHost host;

        public StartTests(GameHost host)
        {
            this.host = host;
        }

        [Fact]
        public void StartsThroughTheSplashToTheTitleMenu()
        {
            Assert.True(host.WaitUntil(() => g.stateStack.Count == 1 && g.stateStack[0] is MenuState && g.encounters != null, 30000));
            Assert.NotNull(g.imgs.pointer);
            Assert.Equal(8, g.musicBattle.Count(s => s != null));
            Assert.NotNull(ASound.soundbank[34]);
        }
    }
}
