/*
 * Hosts the game loop and owns the shared globals in g. The constructor takes loadlock and loads
 * the config. Initialize picks a window size and a smaller off-screen buffer, from the config or
 * from the display. LoadContent fills in g and starts the state stack with a MenuState. Each
 * Update runs only the top entry of g.stateStack, calling its SwitchTo first whenever the top has
 * changed. Draw renders that same state into g.render at buffer size, then stretches it over the
 * whole window. Exceptions in these steps are logged and, outside Draw, end the game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Threading;

namespace Tactics
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        public const bool TRIAL = false;

        GraphicsDeviceManager graphics;
        int screenW;
        int screenH;
        int GCcount;
        int counter;
        bool userHasLoggedOut;
        int holdTimer;
        bool recreateRender;
        State lastState;
        StateMessageBox msgBox;

        public Game1()
        {
            // Created already owned by the constructing thread. Update releases it at the start of
            // each frame's work and waits for it again in its finally block.
            g.loadlock = new Mutex(true);
            try
            {
                graphics = new GraphicsDeviceManager(this);
                Content.RootDirectory = "Content";
                g.rand = new Random();
                g.config = new Config("Content/config");
                g.config.Load();
            }
            catch (Exception e)
            {
                g.LogError("Fatal error in main init: " + e.Message + "@" + e.StackTrace, false);
                Exit();
            }
        }

        protected override void Initialize()
        {
            try
            {
                base.Initialize();
                // Aspect ratio of the desktop mode, used below only when the config gives no
                // width.
                float aspect = (float)GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width / (float)GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;

                // Height comes from the config when it is set; otherwise it is 720 on displays
                // taller than 800 pixels and 600 on smaller ones.
                if (g.config.GetNum(Config.SCREEN_Y) > 0)
                {
                    screenH = (int)g.config.GetNum(Config.SCREEN_Y);
                }
                else if (GraphicsDevice.DisplayMode.Height > 800)
                {
                    screenH = 720;
                }
                else
                {
                    screenH = 600;
                }

                if (g.config.GetNum(Config.SCREEN_X) > 0)
                {
                    screenW = (int)g.config.GetNum(Config.SCREEN_X);
                }
                else
                {
                    // Width follows the desktop aspect, capped at 1280: a 1920x1080 desktop gives
                    // 720 high and about 720 × 1.78 = 1280 wide, while a 1024x768 desktop gives
                    // 600 high and 800 wide.
                    screenW = Math.Min((int)(screenH * aspect), 1280);
                }

                if (g.config.GetBool(Config.FULL_SCREEN))
                {
                    graphics.ToggleFullScreen();
                }

                graphics.PreferredBackBufferWidth = screenW;
                graphics.PreferredBackBufferHeight = screenH;
                graphics.ApplyChanges();
                // Reads back the size the device actually granted, since the requested back buffer
                // size may not be honored; everything below is sized from these values.
                screenH = GraphicsDevice.PresentationParameters.BackBufferHeight;
                screenW = GraphicsDevice.PresentationParameters.BackBufferWidth;

                // By default the game is drawn at half the window size and scaled up 2× in Draw,
                // so a 1280x720 window gets a 640x360 buffer.
                int scale = 2;

                if (g.config.GetNum(Config.GAME_X) > 0)
                {
                    // A configured game width is clamped between 400 and the window width; the
                    // height below is clamped likewise between 300 and the window height.
                    g.bufferW = (int)g.clamp(g.config.GetNum(Config.GAME_X), 400L, screenW);
                }
                else
                {
                    g.bufferW = screenW / scale;
                }

                if (g.config.GetNum(Config.GAME_Y) > 0)
                {
                    g.bufferH = (int)g.clamp(g.config.GetNum(Config.GAME_Y), 300L, screenH);
                }
                else
                {
                    g.bufferH = screenH / scale;
                }

                // Window pixels per buffer pixel horizontally; this is 2 for the default half-size
                // buffer.
                g.pixelRatio = (float)screenW / (float)g.bufferW;
                // HD needs a buffer taller than 300, so a 600-high window gives a 300-high buffer
                // and HD false, while 720 gives 360 and HD true. Widescreen needs a ratio above
                // 4:3: 640x360 counts, 400x300 does not, since 400/300 equals the 1.3333334 limit.
                g.HD = g.bufferH > 300;
                g.widescreen = (float)g.bufferW / g.bufferH > 1.3333334f;

                // The safe region keeps an 8-pixel margin inside the buffer on every side.
                g.safe = new SafeRegion();
                g.safe.bottom = g.bufferH - 8;
                g.safe.left = 8;
                g.safe.right = g.bufferW - 8;
                g.safe.top = 8;

                // A device reset only sets a flag; Draw rebuilds the render target on its next
                // call.
                GraphicsDevice.DeviceReset += new EventHandler<EventArgs>(GraphicsDevice_DeviceReset);
                // Every state draws into this buffer-sized target, which has a 24-bit depth and
                // 8-bit stencil format.
                g.render = new RenderTarget2D(GraphicsDevice, g.bufferW, g.bufferH, false, GraphicsDevice.DisplayMode.Format, DepthFormat.Depth24Stencil8);

                // Slot 0 is the human player and slots 1 to 3 are AI-controlled.
                g.aiControlled = new bool[4];
                g.aiControlled[0] = false;
                g.aiControlled[1] = true;
                g.aiControlled[2] = true;
                g.aiControlled[3] = true;
                g.gdm = graphics;
            }
            catch (Exception e)
            {
                g.LogError("Fatal error in initialize: " + e.Message + "@" + e.StackTrace, false);
                Exit();
            }
        }

        void GraphicsDevice_DeviceReset(object sender, EventArgs e)
        {
            recreateRender = true;
        }

        protected override void LoadContent()
        {
            try
            {
                g.con = Content;
                g.spriteBatch = new SpriteBatch(GraphicsDevice);
                g.gd = GraphicsDevice;
                g.stateStack = new List<State>();
                g.players = new PlayerList();
                // g.player is PlayerList's Player(1); it is the player whose login Update checks
                // and whose storage device the menu fills in.
                g.player = g.players.Player(1);
                g.mouse = new MMouse();
                g.keys = new MKeyboard();
                // The menu becomes the only entry and so the top; its constructor starts the
                // background loader.
                g.stateStack.Add(new MenuState());
            }
            catch (Exception e)
            {
                g.LogError("Fatal error in content load: " + e.Message + "@" + e.StackTrace, false);
                Exit();
            }
        }

        protected override void UnloadContent()
        {
            // If the loader thread has not finished loading content, it is aborted on the way out;
            // any exception from Abort is ignored.
            if (!g.contentLoaded)
            {
                try
                {
                    g.initThread.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        protected override void OnExiting(object sender, EventArgs args)
        {
            // Same abort as in UnloadContent, so an exit through either path stops an unfinished
            // loader.
            if (!g.contentLoaded)
            {
                try
                {
                    g.initThread.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        protected override void Update(GameTime gameTime)
        {
            try
            {
                try
                {
                    g.loadlock.ReleaseMutex();
                    if (g.EXIT)
                    {
                        Exit();
                    }

                    // Frame counter that wraps back to 0 after 999,999.
                    counter = (counter + 1) % 1000000;

                    try
                    {
                        // The signed-in user is the system user; a player marked mustStayLoggedIn
                        // whose user differs from it shows the logged-out screen.
                        string currentUser = System.Environment.UserName;
                        // Reset each frame before the check, so a player who need not stay logged
                        // in never counts as logged out.
                        userHasLoggedOut = false;
                        if (g.player.mustStayLoggedIn)
                        {
                            userHasLoggedOut = currentUser != g.player.user;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // Pushes the logged-out screen only if neither the top entry nor the one under
                    // it is already one, so it is not stacked twice.
                    if (userHasLoggedOut && g.stateStack[0].GetType() != typeof(StateLoggedOut))
                    {
                        if (g.stateStack.Count() <= 1 || g.stateStack[1].GetType() != typeof(StateLoggedOut))
                        {
                            g.statePush(new StateLoggedOut());
                        }
                    }

                    // While the window is inactive only the mouse is updated, so the players,
                    // keyboard and current state stay frozen.
                    if (IsActive)
                    {
                        g.players.Update();
                        g.keys.Update();
                        g.mouse.Update();
                        // SwitchTo runs whenever a different state reaches the top, before that
                        // state's first Update there; a state that returns to the top gets it
                        // again.
                        if (lastState != g.stateStack[0])
                        {
                            g.stateStack[0].SwitchTo();
                        }
                        lastState = g.stateStack[0];
                        g.stateStack[0].Update();
                    }
                    else
                    {
                        g.mouse.Update();
                    }

                    base.Update(gameTime);
                }
                catch (Exception e)
                {
                    g.LogError("Otherwise Fatal error caught updating state: " + e.Message + "@" + e.StackTrace, false);
                    Exit();
                }
            }
            finally
            {
                // MonoGame runs the loader thread's texture and font work on this thread between
                // frames, so a longer frame would only slow the loader down.
                g.loadlock.WaitOne();
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            try
            {
                if (g.EXIT)
                {
                    GraphicsDevice.Clear(Color.Black);
                    return;
                }

                // Rebuilds the render target after a device reset, or if it has been disposed.
                if (recreateRender || g.render.IsDisposed)
                {
                    g.render.Dispose();
                    g.render = new RenderTarget2D(GraphicsDevice, g.bufferW, g.bufferH, false, GraphicsDevice.DisplayMode.Format, DepthFormat.Depth24Stencil8);
                    recreateRender = false;
                }

                g.renderReferences = new List<Texture2D>();
                // First pass: the top state, then the mouse pointer once content is loaded, drawn
                // at buffer resolution into g.render.
                GraphicsDevice.SetRenderTarget(g.render);
                g.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                GraphicsDevice.Clear(Color.Black);
                // Point sampling keeps pixel edges hard; it is set after Begin so it replaces the
                // sampler state Begin itself applies.
                graphics.GraphicsDevice.SamplerStates[0] = SamplerState.PointClamp;
                g.stateStack[0].Draw();
                if (g.contentLoaded)
                {
                    g.spriteBatch.Draw(g.imgs.pointer, new Vector2(g.mouse.x, g.mouse.y), Color.White);
                }
                g.spriteBatch.End();

                // Second pass: back to the back buffer, stretching the whole buffer over the
                // window with point sampling, so 640x360 becomes 1280x720 with each game pixel as
                // a 2x2 block.
                GraphicsDevice.SetRenderTarget(null);
                g.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                graphics.GraphicsDevice.SamplerStates[0] = SamplerState.PointClamp;
                g.spriteBatch.Draw(g.render, new Rectangle(0, 0, screenW, screenH), Color.White);
                g.spriteBatch.End();

                base.Draw(gameTime);
            }
            catch (Exception e)
            {
                g.LogError("Otherwise Fatal error caught during drawing: " + e.Message + "@" + e.StackTrace, true);
                // Closes a batch left open by the failed draw, so the next frame can begin one.
                try
                {
                    g.spriteBatch.End();
                }
                catch (InvalidOperationException)
                {
                }
                GraphicsDevice.SetRenderTarget(null);
            }
        }
    }
}
