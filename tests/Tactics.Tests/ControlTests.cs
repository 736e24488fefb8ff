using System;
using System.Collections.Generic;
using Xunit;

namespace Tactics.Tests
{
    /// <summary>
    /// The controls and the small screens: message boxes, pause, defeat, logged out, the menus, the
    /// warrior lists and the mute toggle. Each test puts its screens over whatever is on the stack
    /// and puts the stack back after.
    /// </summary>
    [Collection("game")]
    public class ControlTests : IDisposable
    {
        readonly GameHost host;
        readonly List<State> saved;

        /// <summary>
        /// An empty screen, or one that runs controls.
        /// </summary>
        class Screen : State
        {
            public ControlArray controls = new ControlArray();
            public override void Update() { controls.Update(); }
            public override void Draw() { controls.Draw(); }
        }

        /// <summary>
        /// Stands on the stack for a message box and runs it in its place, catching g.EXIT in the
        /// same frame so the game under test does not end. It goes when the box removes itself.
        /// </summary>
        class ExitCatcher : State
        {
            public State box;
            public bool exit;
            public override void Update()
            {
                g.stateStack[0] = box;
                box.Update();
                exit |= g.EXIT;
                g.EXIT = false;
                if (g.stateStack[0] == box)
                    g.stateStack[0] = this;
            }
            public override void Draw() { box.Draw(); }
        }

        /// <summary>
        /// A screen whose first Draw fails, which counts the Draws that follow.
        /// </summary>
        class FailsOnce : State
        {
            public int draws;
            public override void Draw()
            {
                if (draws++ == 0)
                    throw new InvalidOperationException("the first draw fails");
            }
        }

        public ControlTests(GameHost host)
        {
            this.host = host;
            saved = host.Do(() => new List<State>(g.stateStack));
        }

        public void Dispose()
        {
            host.Do(() =>
            {
                g.stateStack.Clear();
                g.stateStack.AddRange(saved);
            });
            host.Frames(2);
        }

        /// <summary>
        /// Pushes the screens in order, so the last is on top.
        /// </summary>
        void Push(params State[] states)
        {
            host.Do(() =>
            {
                foreach (State s in states)
                    g.statePush(s);
            });
            host.Frames(2);
        }

        [Fact]
        public void YesNoWithCallbacksRemovesTheBoxBeforeCallingSoRestartLandsTwoBelow()
        {
            Screen prep = new Screen(), manager = new Screen(), battle = new Screen();
            Push(prep, manager, battle);
            Push(host.Do(() => StateMessageBox.CreateYesNo("Restart?_Sure?", () => g.statePop(2), null)));
            host.Key("y");
            Assert.Same(prep, host.Top);
        }

        [Fact]
        public void YesNoWithStatesRemovesScreensUntilTheChosenOneIsOnTop()
        {
            Screen world = new Screen(), prep = new Screen(), battle = new Screen();
            Push(world, prep, battle);
            Push(host.Do(() => StateMessageBox.CreateYesNo("Leave?", world, battle)));
            host.Key("Escape");
            Assert.Same(battle, host.Top);
            Push(host.Do(() => StateMessageBox.CreateYesNo("Leave?", world, battle)));
            host.Key("Return");
            Assert.Same(world, host.Top);
        }

        [Fact]
        public void ExitBoxEndsTheGameOnYesAndJustClosesOnNo()
        {
            ExitCatcher no = new ExitCatcher(), yes = new ExitCatcher();
            host.Do(() =>
            {
                no.box = StateMessageBox.CreateExit("Quit?");
                yes.box = StateMessageBox.CreateExit("Quit?");
            });
            Screen below = new Screen();
            Push(below, no);
            host.Key("n");
            Assert.False(no.exit);
            Push(yes);
            host.Key("y");
            Assert.True(yes.exit);
            Assert.False(host.Exited);
        }

        [Fact]
        public void AFailedDrawLeavesTheNextFramesDrawing()
        {
            FailsOnce screen = new FailsOnce();
            Push(screen);
            host.Frames(5);
            Assert.True(host.Do(() => screen.draws) > 2);
        }

        [Fact]
        public void PauseReturnsToTheBattleOnAKeyPress()
        {
            Screen battle = new Screen();
            Push(battle, new StatePause());
            host.Frames(3);
            Assert.IsType<StatePause>(host.Top);
            host.Key("space");
            Assert.Same(battle, host.Top);
        }

        [Fact]
        public void DefeatLeadsBackOutOfTheBattleToBattlePrep()
        {
            Screen prep = new Screen(), manager = new Screen(), battle = new Screen();
            Push(prep, manager, battle, new StateDefeat());
            host.Frames(3);
            Assert.IsType<StateDefeat>(host.Top);
            host.Click(20, 20);
            Assert.Same(prep, host.Top);
        }

        [Fact]
        public void LoggedOutShowsOnlyWhilePlayer1sUserIsNotTheSignedInOne()
        {
            string user = host.Do(() => g.player.user);
            bool must = host.Do(() => g.player.mustStayLoggedIn);
            Push(new Screen());
            try
            {
                // What players.setDevice(1) does: the system user is still signed in.
                host.Do(() => g.player.mustStayLoggedIn = true);
                host.Frames(3);
                Assert.IsNotType<StateLoggedOut>(host.Top);
                host.Do(() => g.player.user = "somebody else");
                host.Frames(3);
                Assert.IsType<StateLoggedOut>(host.Top);
                host.Do(() => g.player.user = user);
                host.Frames(3);
                Assert.IsNotType<StateLoggedOut>(host.Top);
            }
            finally
            {
                host.Do(() =>
                {
                    g.player.user = user;
                    g.player.mustStayLoggedIn = must;
                });
            }
        }

        [Fact]
        public void MenuTellsTheItemUnderThePointerAndRaisesClickedOffOutside()
        {
            Screen screen = new Screen();
            CMenu menu = null;
            CMenuItem first = null, second = null;
            int off = 0;
            host.Do(() =>
            {
                menu = new CMenu(100, 100);
                first = new CMenuItem("First");
                second = new CMenuItem("Second");
                menu.Add(first);
                menu.Add(second);
                menu.ClickedOff += () => off++;
                screen.controls.Add(menu);
            });
            Push(screen);
            host.Pointer(110, menu.y + menu.h - 6);
            Assert.True(host.Do(() => menu.mouseover));
            Assert.Equal(1, host.Do(() => menu.numOver));
            Assert.Same(second, host.Do(() => menu.itemOver));
            host.Pointer(300, 20);
            Assert.Equal(-1, host.Do(() => menu.numOver));
            host.Click(300, 20);
            Assert.Equal(1, off);
        }

        [Fact]
        public void ToggleItemFlipsAndRaisesToggledThenUntoggled()
        {
            Screen screen = new Screen();
            CMenu menu = null;
            CMenuToggleItem item = null;
            List<string> raised = new List<string>();
            host.Do(() =>
            {
                menu = new CMenu(100, 100);
                item = new CMenuToggleItem("Mute", false);
                item.Toggled += () => raised.Add("on");
                item.Untoggled += () => raised.Add("off");
                menu.Add(item);
                screen.controls.Add(menu);
            });
            Push(screen);
            host.Click(110, menu.y + menu.h / 2);
            Assert.True(host.Do(() => item.Toggle));
            host.Click(110, menu.y + menu.h / 2);
            Assert.False(host.Do(() => item.Toggle));
            Assert.Equal(new[] { "on", "off" }, raised);
        }

        [Fact]
        public void ClassListKeepsRandomLastAndSelectsTheClickedWarrior()
        {
            Screen screen = new Screen();
            ClassList list = null;
            List<int> selected = new List<int>();
            host.Do(() =>
            {
                list = new ClassList(new List<int> { 7, 57, 0 }, 20, 20, 120, 200);
                list.Select += id => selected.Add(id);
                screen.controls.Add(list);
            });
            Push(screen);
            host.Do(() =>
            {
                list.Remove(57);
                list.Add(3);
                list.Add(12);
            });
            Assert.Equal(new List<int> { 7, 3, 12, 0 }, host.Do(() => new List<int>(list.actorIds)));
            Assert.Equal(4, host.Do(() => list.Count()));
            // The second entry, one row of 34 pixels down.
            host.Click(60, 20 + 34 + 17);
            Assert.Equal(new List<int> { 3 }, selected);
        }

        [Fact]
        public void MuteToggleRaisesClickedOnlyWhileVisible()
        {
            Screen screen = new Screen();
            CMute mute = null;
            int clicks = 0;
            host.Do(() =>
            {
                mute = new CMute(8, 100);
                mute.Clicked += () => clicks++;
                screen.controls.Add(mute);
            });
            Push(screen);
            host.Click(16, 108);
            Assert.Equal(1, clicks);
            host.Do(() => mute.visible = false);
            host.Click(16, 108);
            Assert.Equal(1, clicks);
        }
    }
}
