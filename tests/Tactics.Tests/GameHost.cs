using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tactics.Tests
{
    /// <summary>
    /// Runs the real game on a thread of its own, as Program does, and lets a test act inside its
    /// frames. Input goes through the X server with xdotool, as a player's would.
    /// </summary>
    public sealed class GameHost : IDisposable
    {
        class TestGame : Game1
        {
            public readonly ConcurrentQueue<Action> work = new ConcurrentQueue<Action>();
            public volatile int frames;

            protected override void Update(GameTime gameTime)
            {
                while (work.TryDequeue(out Action action))
                    action();
                base.Update(gameTime);
                frames++;
            }
        }

        public static readonly string SaveRoot = Path.Combine(Path.GetTempPath(), "tactics-tests-" + Environment.ProcessId);
        readonly TestGame game;
        readonly Thread thread;
        public int ExitCode = -1;

        public GameHost()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveRoot);
            TestGame made = null;
            ManualResetEventSlim ready = new ManualResetEventSlim();
            thread = new Thread(() =>
            {
                made = new TestGame();
                ready.Set();
                made.Run();
                ExitCode = 0;
            });
            thread.Start();
            ready.Wait();
            game = made;
            Assert.True(WaitUntil(() => g.contentLoaded && g.playerDataLoaded, 60000), "the game did not load");
            Pointer(10, 10);
        }

        public bool Exited { get { return !thread.IsAlive; } }

        /// <summary>
        /// A private field of the game's own classes, for what no player can reach.
        /// </summary>
        internal static FieldInfo Field(Type type, string name)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Runs an action inside the game's next frame and returns its result.
        /// </summary>
        public T Do<T>(Func<T> action)
        {
            T result = default(T);
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            game.work.Enqueue(() =>
            {
                try { result = action(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            Stopwatch watch = Stopwatch.StartNew();
            while (!done.Wait(20))
                if (Exited || watch.ElapsedMilliseconds > 30000)
                    throw new TimeoutException("the game ran no frame");
            if (error != null)
                throw new Exception("in the game's frame", error);
            return result;
        }

        public void Do(Action action)
        {
            Do(() => { action(); return 0; });
        }

        /// <summary>
        /// Waits for count frames, however long they take, unless the game runs none for 30 s.
        /// </summary>
        public void Frames(int count)
        {
            int end = game.frames + count, seen = game.frames;
            Stopwatch watch = Stopwatch.StartNew();
            while (game.frames < end && !Exited && watch.ElapsedMilliseconds < 30000)
            {
                if (game.frames != seen)
                {
                    seen = game.frames;
                    watch.Restart();
                }
                Thread.Sleep(5);
            }
        }

        public bool WaitUntil(Func<bool> condition, int timeoutMs)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < timeoutMs && !Exited)
            {
                if (Do(condition))
                    return true;
                Thread.Sleep(10);
            }
            return false;
        }

        internal State Top { get { return Do(() => g.stateStack[0]); } }

        static void XDo(string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
                p.WaitForExit();
        }

        /// <summary>
        /// Moves the pointer to a point of the game's buffer and waits until the game has it. A
        /// warp into the window after the pointer left it goes unseen until the pointer moves, so
        /// the pointer is nudged after it.
        /// </summary>
        public void Pointer(int x, int y)
        {
            float ratio = Do(() => g.pixelRatio);
            Rectangle window = Do(() => game.Window.ClientBounds);
            XDo("mousemove " + (window.X + (int)(x * ratio + ratio / 2)) + " " + (window.Y + (int)(y * ratio + ratio / 2)));
            XDo("mousemove_relative 1 0");
            XDo("mousemove_relative -- -1 0");
            Assert.True(WaitUntil(() => g.mouse.x == x && g.mouse.y == y, 5000), "the pointer did not reach " + x + "," + y);
        }

        public void Click(int x, int y)
        {
            Pointer(x, y);
            XDo("mousedown 1");
            Frames(2);
            XDo("mouseup 1");
            Frames(2);
        }

        /// <summary>
        /// Presses and lets go of a key, named as xdotool names it (Escape, Return, y, Up).
        /// </summary>
        public void Key(string key)
        {
            XDo("keydown " + key);
            Frames(2);
            XDo("keyup " + key);
            Frames(2);
        }

        public void Dispose()
        {
            if (!Exited)
            {
                game.work.Enqueue(() => g.EXIT = true);
                thread.Join(20000);
            }
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameHost>
    {
    }
}
