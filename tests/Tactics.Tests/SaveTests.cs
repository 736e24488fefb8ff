using System.IO;
using Xunit;

namespace Tactics.Tests
{
    [Collection("game")]
    public class SaveTests
    {
        readonly GameHost host;

        public SaveTests(GameHost host)
        {
            this.host = host;
        }

        [Fact]
        public void AWonBattleIsStillWonWhenContinueIsChosenAfterARestart()
        {
            StartTests.AtTitle(host);
            host.Do(() =>
            {
                g.reset();
                g.currEncounter = g.encounters[1];
                g.encounters[1].state = 1;
                g.addActor(3);
                // The world screen revealed the path on and walked the party to encounter 2.
                while (g.world.setNextPathStep(g.encounters[1])) { }
                g.savedEncounter = 2;
                g.saveGame();
                // What a restart leaves: a fresh campaign until the save is read.
                g.reset();
                g.loadGame(g.player.storageDevice);
                g.stateStack[0].SwitchTo();
            });
            Assert.True(host.Do(() => g.saved));
            Assert.Equal(1, host.Do(() => g.encounters[1].state));
            Assert.Equal(0, host.Do(() => g.encounters[2].state));
            Assert.Contains(3, host.Do(() => g.availableActors));
            host.Frames(200);
            int y = host.Do(() => (g.HD ? g.bufferH - 80 : g.bufferH - 55) + 8);
            host.Click(host.Do(() => g.bufferW / 2), y);
            Assert.True(host.WaitUntil(() => g.stateStack[0] is StateWorld, 5000));
            Assert.Equal(2, host.Do(() => ((StateWorld)g.stateStack[0]).targetEncounter));
            host.Key("Escape");
            host.Key("y");
            Assert.IsType<MenuState>(host.Top);
        }

        [Fact]
        public void AnUnreadableSaveStartsFresh()
        {
            StartTests.AtTitle(host);
            host.Do(() =>
            {
                string file = Path.Combine(GameHost.SaveRoot, "Tactics", g.SAVE_CONTAINER, g.SAVE_FILE);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "states=1,x\n");
                g.loadGame(g.player.storageDevice);
            });
            Assert.Equal(-1, host.Do(() => g.encounters[2].state));
            Assert.True(host.Do(() => g.playerDataLoaded));
        }
    }
}
