using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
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

        /// <summary>
        /// Waits for the title menu's buttons, which show once its animation has run.
        /// </summary>
        internal static void AtTitle(GameHost host)
        {
            Assert.True(host.WaitUntil(() => g.stateStack.Count == 1 && g.stateStack[0] is MenuState, 30000));
            host.Frames(200);
        }

        [Fact]
        public void StartsThroughTheSplashToTheTitleMenuWithItsContent()
        {
            AtTitle(host);
            Assert.Equal(8, g.musicBattle.Count(s => s != null));
            // MonoGame 3.8.1 can deadlock the game thread when it stops or starts a song just as a
            // streamed song ends, so songs are long enough that one rarely ends.
            Assert.All(g.musicBattle.Concat(new[] { g.musicTitle, g.musicMap, g.musicVictory, StateIntro.song }),
                s => Assert.True(s.Duration >= System.TimeSpan.FromMinutes(10), s.Name + " is " + s.Duration));
            Assert.NotNull(ASound.soundbank[34]);
            Assert.NotNull(g.encounters[1]);
        }

        /// <summary>
        /// A storage selector that fails still lets the splash go on to the title, with no device.
        /// </summary>
        [Fact]
        public void AFailedStorageSelectorStillEndsTheSplash()
        {
            AtTitle(host);
            MenuState menu = host.Do(() => (MenuState)g.stateStack.Last());
            FieldInfo loaded = GameHost.Field(typeof(MenuState), "deviceLoaded");
            loaded.SetValue(menu, false);
            typeof(MenuState).GetMethod("StorageDeviceSelected", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(menu, new object[] { Task.CompletedTask });
            Assert.True((bool)loaded.GetValue(menu));
        }

        [Fact]
        public void TheMuteButtonFlipsMute()
        {
            AtTitle(host);
            bool before = host.Do(() => g.Mute);
            int bottom = host.Do(() => g.bufferH);
            host.Click(14, bottom - 18);
            Assert.Equal(!before, host.Do(() => g.Mute));
            host.Click(14, bottom - 18);
            Assert.Equal(before, host.Do(() => g.Mute));
        }

        [Fact]
        public void EscapeAsksBeforeQuittingAndNoStays()
        {
            AtTitle(host);
            host.Key("Escape");
            Assert.IsType<StateMessageBox>(host.Top);
            host.Key("n");
            Assert.IsType<MenuState>(host.Top);
            Assert.False(host.Do(() => g.EXIT));
        }
    }
}
