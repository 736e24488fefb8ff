using System.Collections.Generic;
using Xunit;

namespace Tactics.Tests
{
    /// <summary>
    /// The world map and the campaign on it: paths revealed after a win, walks along them and the
    /// order of the encounters. Each test starts and ends on a fresh campaign.
    /// </summary>
    [Collection("game")]
    public class WorldTests
    {
        readonly GameHost host;

        public WorldTests(GameHost host)
        {
            this.host = host;
        }

        /// <summary>
        /// Walks from (x, y) to encounter target as StateWorld's Move does; the number of steps.
        /// </summary>
        static int Walk(int x, int y, int target)
        {
            int steps = 0;
            while (g.world.world[x, y] != -target)
            {
                Direction d = g.world.dirTo(x, y, target);
                Assert.False(d.isNone() || ++steps > 200, "the walk to " + target + " is stuck at " + x + "," + y);
                x += d.X();
                y += d.Y();
            }
            return steps;
        }

        [Fact]
        public void WinningEncounter1RevealsThePathTo2AndTheWalkGetsThere()
        {
            host.Do(() =>
            {
                g.reset();
                Encounter e1 = g.encounters[1];
                Direction dir = g.world.unrevealedPathDir(e1);
                Assert.Equal(1, g.world.unrevealedPaths(e1));
                Assert.Equal(0, g.world.leadsTo(e1, dir, false));
                Assert.Equal(2, g.world.leadsTo(e1, dir, true));
                Assert.Equal(-1, g.encounters[2].state);

                e1.state = 1;
                int steps = 0;
                while (g.world.setNextPathStep(e1))
                    steps++;
                Assert.True(steps > 0);
                Assert.Equal(0, g.world.unrevealedPaths(e1));
                Assert.Equal(0, g.encounters[2].state);
                Assert.True(g.world.world[e1.x + dir.X(), e1.y + dir.Y()] > 1);
                Assert.Equal(2, g.world.leadsTo(e1, dir, false));
                Assert.Equal(steps + 1, Walk(e1.x, e1.y, 2));
                Assert.Equal(1, g.world.leadsTo(g.encounters[2], new Direction(-dir.X(), -dir.Y()), false));
                g.reset();
            });
        }

        [Fact]
        public void NoPathLeadsWhereNoneIsShown()
        {
            host.Do(() =>
            {
                g.reset();
                Encounter e1 = g.encounters[1];
                e1.state = 1;
                while (g.world.setNextPathStep(e1)) { }
                Direction open = g.world.unrevealedPathDir(g.encounters[2]);
                for (int i = 0; i < 4; i++)
                {
                    Direction d = new Direction(i);
                    if (g.world.world[e1.x + d.X(), e1.y + d.Y()] <= 1)
                        Assert.Equal(0, g.world.leadsTo(e1, d, false));
                }
                // Encounter 2's onward path is still hidden, so walking it is refused.
                Assert.Equal(0, g.world.leadsTo(g.encounters[2], open, false));
                g.reset();
            });
        }

        /// <summary>
        /// Wins every reached encounter in turn, revealing its paths and walking them: all of the
        /// campaign is reached, 41 last, and no squad is bigger than the warriors won by then.
        /// </summary>
        [Fact]
        public void TheCampaignReachesEveryEncounterAnd41Last()
        {
            host.Do(() =>
            {
                g.reset();
                Dictionary<int, int> warriors = new Dictionary<int, int>();
                warriors[1] = g.availableActors.Count;
                Queue<int> open = new Queue<int>();
                open.Enqueue(1);
                List<int> order = new List<int>();
                while (open.Count > 0)
                {
                    Encounter e = g.encounters[open.Dequeue()];
                    order.Add(e.id);
                    Assert.InRange(e.maxActors, 1, warriors[e.id]);
                    Assert.Equal(e.id, e.battles[0].id);
                    e.state = 1;
                    while (g.world.setNextPathStep(e)) { }
                    for (int i = 0; i < 4; i++)
                    {
                        int next = g.world.leadsTo(e, new Direction(i), false);
                        if (next > 0 && !warriors.ContainsKey(next))
                        {
                            Assert.Equal(0, g.encounters[next].state);
                            Walk(e.x, e.y, next);
                            warriors[next] = warriors[e.id] + (e.unlockable > 0 ? 1 : 0);
                            open.Enqueue(next);
                        }
                    }
                }
                Assert.Equal(41, order[order.Count - 1]);
                foreach (Encounter e in g.encounters)
                    Assert.Equal(e.battles.Count > 0, order.Contains(e.id));
                g.reset();
            });
        }

        /// <summary>
        /// The world screen after encounter 1 is won: it reveals the path and walks the party to
        /// encounter 2 by itself.
        /// </summary>
        [Fact]
        public void TheWorldScreenRevealsAndWalksToTheNextEncounter()
        {
            StateWorld screen = host.Do(() =>
            {
                g.reset();
                g.encounters[1].state = 1;
                g.encounterbeaten = 1;
                StateWorld s = new StateWorld();
                g.statePush(s);
                return s;
            });
            try
            {
                Assert.True(host.WaitUntil(() => g.encounterbeaten == 0 && screen.x == g.encounters[2].x && screen.y == g.encounters[2].y, 30000));
                Assert.Equal(2, host.Do(() => screen.targetEncounter));
            }
            finally
            {
                host.Do(() =>
                {
                    g.stateStack.Remove(screen);
                    g.reset();
                });
            }
        }
    }
}
