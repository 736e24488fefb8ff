/*
 * Runs the game's start-up and title screens. The MenuState constructor shows a splash while a
 * background thread runs g.init and the storage selector completes asynchronously. The splash
 * lasts at least 360 updates and ends once content is loaded and a device selection has returned;
 * then the save is loaded and the main menu starts. The main menu plays a timed animation driven
 * by animCounter and shows its buttons once player data is loaded. Continue or New Game pass
 * through SelectStorage and LoadCampaign, which puts a StateWorld on top of g.stateStack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using System.Threading;

namespace Tactics
{
    /// <summary>
    /// Base for the entries of g.stateStack; Game1 calls SwitchTo, Update and Draw on whichever
    /// entry is on top, and each hook does nothing unless overridden.
    /// </summary>
    class State
    {
        public virtual void Update() { }
        public virtual void Draw() { }
        public virtual void SwitchTo() { }
    }

    class MenuState : State
    {
        private enum EMenuState
        {
            IntroScreen,
            MainMenu,
            SelectStorage,
            LoadCampaign,
            SelectUser
        };

        /// <summary>
        /// A particle drawn behind the title ball. It starts centered at the ball's height, drifts
        /// sideways by dx in [-1, 1) and rises by dy in [1, 2). Each step the rise slows 2% and the
        /// size shrinks 1%, so after 100 steps they are about 13% and 37% of their starting values.
        /// </summary>
        private class FlyingBlob
        {
            private float x;
            private float y;
            private float dx;
            private float dy;
            private float size;
            /// <summary>
            /// Updates lived so far; the menu drops the oldest blob once this passes 500.
            /// </summary>
            public int step;

            /// <summary>
            /// Shared texture set by MenuState.init; it must be loaded before any blob is made, as
            /// the constructor reads its width.
            /// </summary>
            public static Texture2D blob;

            public FlyingBlob(int bounce)
            {
                this.x = (g.bufferW / 2) - (blob.Width / 2);
                this.y = 123 + bounce;
                this.dx = ((float)g.rand.NextDouble() - 0.5f);
                this.dy = (float)g.rand.NextDouble();
                this.dx *= 2;
                this.dy++;
                this.step = 0;
                this.size = blob.Width;
            }

            public void Update()
            {
                step++;
                y -= dy;
                x += dx;
                dy *= 0.98f;
                size *= 0.99f;
            }

            public void Draw()
            {
                Rectangle r = new Rectangle((int)x, (int)y, (int)size, (int)size);
                g.spriteBatch.Draw(blob, r, Color.White);
            }
        }

        /// <summary>
        /// state is what Update and Draw act on this frame, nState is the one requested for the
        /// next frame, and lState is the previous frame's.
        /// </summary>
        EMenuState state = EMenuState.IntroScreen;
        EMenuState nState = EMenuState.IntroScreen;
        EMenuState lState = EMenuState.IntroScreen;
        /// <summary>
        /// timer1 counts the splash down from 360 updates; loadtimer follows it to decide when the
        /// logo gives way to the loading text.
        /// </summary>
        int timer1;
        int loadtimer;
        bool dispSaveWarning = false;

        /// <summary>
        /// animCounter drives the main-menu sequence; the loops are wrapping phase counters for the
        /// pulse (60), the bounce (40) and the clouds (300).
        /// </summary>
        int animCounter;
        int pulseloop;
        int bounceloop;
        int cloudloop;
        
        int blobloop;
        List<FlyingBlob> blobs;

        /// <summary>
        /// Set from the storage selector's callback and read by the splash in Update.
        /// </summary>
        bool deviceLoaded;

        Texture2D logo;
        Texture2D MWtitle;
        ControlArray controls;
        CMainMenuButton BtNewGame;
        CMainMenuButton BtContinue;
        CMute BtMute;

        bool shouldLoadGame = false;
        private static Texture2D title;
        private static Texture2D titlebg;
        private static Texture2D ball;
        private static Texture2D cloud1;
        private static Texture2D cloud2;
        private static Texture2D cloud3;
        public static Texture2D mute;
        public static Texture2D unmute;

        public MenuState()
        {
            state = EMenuState.IntroScreen;
            // These load on the game thread because the splash draws them before the background
            // loader has finished.
            logo = g.LoadImg("UI/MW");
            MWtitle = g.LoadImg("UI/MelsaTec");
            g.fontLarger = g.con.Load<SpriteFont>("larger");
            timer1 = 360;
            loadtimer = timer1;
            blobs = new List<FlyingBlob>();
            controls = new ControlArray();
            // The loader thread starts after the barrier, then the storage selector opens; both
            // finish in the background while the splash waits on g.contentLoaded and deviceLoaded.
            Thread.MemoryBarrier();
            g.initThread = new Thread(new ThreadStart(g.init));
            g.initThread.Start();
            deviceLoaded = false;
            StorageDevice.BeginShowSelector(StorageDeviceSelected, null);
        }

        /// <summary>
        /// This runs off the game thread. If it throws, the game goes on with no storage device.
        /// </summary>
        private void StorageDeviceSelected(IAsyncResult result)
        {
            try
            {
                g.player.storageDevice = StorageDevice.EndShowSelector(result);

                // deviceLoaded is set on both paths, so the splash's wait for it ends even when
                // selection fails.
                deviceLoaded = true;
            }
            catch (Exception e){
                g.LogError("Error in helper thread storage device selector thingy: "+e.Message + "@" + e.Source);
                deviceLoaded = true;
            }
        }

        /// <summary>
        /// Loads the title-screen textures into static fields, including FlyingBlob.blob, so every
        /// MenuState shares them.
        /// </summary>
        public static void init()
        {

            title = g.LoadImg("title");
            titlebg = g.LoadImg("titlescreen_bg");
            ball = g.LoadImg("UI/purple ball");
            FlyingBlob.blob = g.LoadImg("UI/purple blob");
            cloud1 = g.LoadImg("UI/cloud1");
            cloud2 = g.LoadImg("UI/cloud2");
            cloud3 = g.LoadImg("UI/cloud3");
            mute = g.LoadImg("UI/mute");
            unmute = g.LoadImg("UI/unmute");
        }

        public override void SwitchTo()
        {
            // Does nothing until content is loaded; the splash in Update calls this again once
            // loading is done.
            if (!g.contentLoaded)
            {
                return;
            }

            dispSaveWarning = false;
            state = EMenuState.MainMenu;
            nState = EMenuState.MainMenu;
            // Rebuilds the buttons on every call, so handlers from an earlier call are not carried
            // over.
            controls = new ControlArray();

            int y;
            // Buttons sit 80 pixels above the bottom in HD and 55 otherwise, with New Game placed
            // 20 below Continue.
            if (g.HD)
            {
                y = g.bufferH - 80;
            }
            else
            {
                y = g.bufferH - 55;
            }
            // Continue is added only when encounters[1].state is not -1, which is why Draw checks
            // BtContinue for null.
            if (g.encounters[1].state != -1)
            {
                BtContinue = new CMainMenuButton(g.bufferW / 2, y, "Continue", Color.White, Color.Goldenrod);
                BtContinue.Clicked += EvContinue;
                // All buttons start hidden; Draw shows them once the animation passes 150 and
                // player data is loaded.
                BtContinue.Visible = false;
                controls.Add(BtContinue);
            }
            BtMute = new CMute(8, g.bufferH - 24);
            BtMute.Clicked += new ClickedHandler(BtMute_Clicked);
            BtMute.visible = false;
            controls.Add(BtMute);
            BtNewGame = new CMainMenuButton(g.bufferW / 2, (y + 20), "New Game", Color.White, Color.Goldenrod);
            BtNewGame.Clicked += EvNewGame;
            BtNewGame.Visible = false;
            controls.Add(BtNewGame);

            animCounter = 0;
            pulseloop = 0;
            bounceloop = 0;
            cloudloop = 0;
            shouldLoadGame = false;
            // Unless music is stopped, this halts any track and sets the volume and repeat for the
            // title music the animation starts at 135; playback errors are ignored.
            if (!g.StopMusic)
            {
                try
                {
                    MediaPlayer.Stop();
                    MediaPlayer.Volume = 0.4f;
                    MediaPlayer.IsRepeating = true;
                }
                catch
                {
                }
            }
        }

        void BtMute_Clicked()
        {
            g.Mute = !g.Mute;
        }

        public override void Update()
        {
            if (timer1 > 0)
            {
                timer1--;
            }

            // Applies the state requested last frame, so a button clicked during controls.Update
            // changes the screen one update later.
            lState = state;
            state = nState;

            if (g.contentLoaded)
            {
                // Back or Escape opens the quit confirmation and ends this update early; both are
                // ignored until content is loaded.
                if (g.keys.press(Keys.Back) || g.keys.press(Keys.Escape))
                {
                    g.statePush(StateMessageBox.CreateExit("Are you sure you want to_quit?"));
                    return;
                }
            }

            switch (state)
            {
                //Logo Splash screen
                case EMenuState.IntroScreen:
                    // Leaves the splash only when all three hold: 360 updates have passed, content
                    // is loaded and a storage selection has returned.
                    if (timer1 == 0 && g.contentLoaded && deviceLoaded)
                    {
                        // Waits for the loader thread to end fully before loading the save from
                        // whatever device the selector set.
                        g.initThread.Join();
                        g.loadGame(g.player.storageDevice);
                        nState = EMenuState.MainMenu;
                        SwitchTo();
                    }
                    break;
                //Main Menu Screen
                case EMenuState.MainMenu:
                    controls.Update();

                    // Capped at 10000, so the one-off triggers below at 101, 105 and 135 do not
                    // fire again while the menu stays open.
                    if (animCounter < 10000)
                    {
                        animCounter++;
                    }

                    if (animCounter > 100)
                    {
                        pulseloop = (pulseloop + 1) % 60;
                        cloudloop = (cloudloop + 1) % 300;
                    }

                    if (animCounter > 100)
                    {
                        // A fresh blob list when the loops start, so blobs from an earlier visit
                        // to the menu are dropped.
                        if (animCounter == 101)
                        {
                            blobs = new List<FlyingBlob>();
                        }

                        foreach (FlyingBlob b in blobs)
                        {
                            b.Update();
                        }
                        blobloop++;
                    }

                    // A blob spawns every 80 updates. Only the oldest can be removed at each
                    // spawn, so with a 500-step life the list levels off at about seven blobs.
                    if (blobloop >= 80)
                    {
                        blobloop = 0;
                        // In integer math, (23 - |20 - bounceloop|) / 10 gives 0 at bounceloop 0,
                        // 1 at 13 and 2 at 20: a bob of 0 to 2 pixels over the 40-update loop,
                        // matching the ball's offset in Draw.
                        blobs.Add(new FlyingBlob((23 - Math.Abs(20 - bounceloop)) / 10));
                        if (blobs[0].step > 500)
                        {
                            blobs.RemoveAt(0);
                        }
                    }

                    if (animCounter > 120)
                    {
                        bounceloop = (bounceloop + 1) % 40;
                    }

                    if (animCounter == 105)
                    {
                        g.PlaySound(ASound.soundbank[27]);
                    }

                    if (animCounter == 135)
                    {
                        if (!g.StopMusic)
                        {
                            g.PlayMusic(g.musicTitle, true, 0.6f);
                        }
                    }
                    break;
                // SelectStorage lasts one update before LoadCampaign, which waits until player 1's
                // device is finished.
                case EMenuState.SelectStorage:
                    nState = EMenuState.LoadCampaign;
                    break;
                case EMenuState.LoadCampaign:
                    if (g.players.finishedSetDevice(1))
                    {
                        loadCampaign();
                    }
                    break;
            }
        }

        void EvContinue()
        {
            nState = EMenuState.SelectStorage;
        }

        void EvNewGame()
        {
            // New Game resets the global game data first, then takes the same storage path as
            // Continue.
            g.reset();
            nState = EMenuState.SelectStorage;
        }

        public void loadCampaign()
        {
            // Index 0 is the top of the stack, so Game1 runs the world from the next update. The
            // menu below it is reset to replay its animation if it returns to the top.
            g.stateStack.Insert(0, new StateWorld());
            dispSaveWarning = false;
            state = EMenuState.MainMenu;
            nState = EMenuState.MainMenu;

            animCounter = 0;
            pulseloop = 0;
            bounceloop = 0;
            cloudloop = 0;
        }

        public override void Draw()
        {
            Vector2 pos = new Vector2();
            g.gd.Clear(Color.Black);

            switch (state)
            {
                case EMenuState.IntroScreen:
                    // The logo shows from timer1 299 downward. Its alpha, 1.1 - |timer1 - 150| /
                    // 150, rises from about 0.1 to a peak at 150 and falls back to 0.1 at 0.
                    if (loadtimer > 2)
                    {
                        if (timer1 < 300)
                        {
                            // loadtimer stays one below timer1, so it reaches 2 when timer1
                            // reaches 3; from then on the loading text replaces the logo until the
                            // splash ends.
                            loadtimer = Math.Min(loadtimer, timer1);
                            loadtimer--;
                            Color c = g.makeColor(Color.White, (1.1f - ((float)Math.Abs(timer1 - 150) / 150)));
                            pos.X = ((g.bufferW / 2) - (logo.Width / 2));
                            pos.Y = ((g.bufferH / 2) - 85);
                            g.spriteBatch.Draw(logo, pos, c);
                            pos.X = ((g.bufferW / 2) - (MWtitle.Width / 2));
                            pos.Y = (g.bufferH / 2) + 45;
                            g.spriteBatch.Draw(MWtitle, pos, c);
                        }
                    }
                    else
                    {
                        // Centered on the width of Loading... rather than on the drawn string, so
                        // the position stays fixed whatever g.elipsis() returns.
                        pos = new Vector2((int)((g.bufferW / 2) - g.fontLarger.MeasureString("Loading...").X / 2), g.bufferH / 2 - 8);
                        g.spriteBatch.DrawString(g.fontLarger, "Loading" + g.elipsis(), pos, Color.Goldenrod);
                    }
                    break;
                case EMenuState.MainMenu:
                default:
                    {
                        int tp = 0;
                        int cx = g.bufferW / 2;
                        // Same 0 to 2 pixel offset that Update gives new blobs, so they leave from
                        // the ball's current height.
                        int bounce = (23 - Math.Abs(20 - bounceloop)) / 10;

                        //Background
                        g.spriteBatch.Draw(g.pixel, new Rectangle(0, 0, g.bufferW, 202), new Color(163, 183, 178));
                        // The light band covers the top 202 pixels and dark grey fills the rest.
                        g.spriteBatch.Draw(g.pixel, new Rectangle(0, 202, g.bufferW, g.bufferH - 202), new Color(40, 40, 40));

                        pos = new Vector2(cx - (titlebg.Width / 2), 0);
                        g.spriteBatch.Draw(titlebg, pos, Color.White);

                        if (animCounter >= 100)
                        {
                            // The clouds bob sideways by up to 8, 6 and 4 pixels over the
                            // 300-update loop, each 40 updates apart in phase.
                            pos = new Vector2(cx - (cloud1.Width / 2) + cycle(cloudloop, 300, 8), 0);
                            g.spriteBatch.Draw(cloud1, pos, Color.White);
                            pos = new Vector2(cx - (cloud2.Width / 2) + cycle((cloudloop + 40) % 300, 300, 6), 0);
                            g.spriteBatch.Draw(cloud2, pos, Color.White);
                            pos = new Vector2(cx - (cloud3.Width / 2) + cycle((cloudloop + 80) % 300, 300, 4), 0);
                            g.spriteBatch.Draw(cloud3, pos, Color.White);
                        }

                        // Before 100, the ball fades in while sinking from y 143 to 123, and the
                        // clouds fade in while sliding down to about their resting height.
                        if (animCounter < 100)
                        {
                            tp = animCounter;
                            pos = new Vector2((cx - 9), 123 + (100 - tp) * 0.2f);
                            g.spriteBatch.Draw(ball, pos, g.makeColor(Color.White, (tp / 100f)));
                            pos = new Vector2((cx - (cloud1.Width / 2)), (tp / 10) - 10);
                            g.spriteBatch.Draw(cloud1, pos, g.makeColor(Color.White, (tp / 200f) + 0.5f));
                            pos = new Vector2((cx - (cloud2.Width / 2)), (tp / 6) - 16);
                            g.spriteBatch.Draw(cloud2, pos, g.makeColor(Color.White, (tp / 200f) + 0.5f));
                            pos = new Vector2((cx - (cloud3.Width / 2)), (tp / 3) - 34);
                            g.spriteBatch.Draw(cloud3, pos, g.makeColor(Color.White, (tp / 200f) + 0.5f));
                        }
                        else if (animCounter < 130)
                        {
                            // From 100 to 129, three sprites fade out over 30 updates, a white
                            // flash covers the buffer for the first 10, and the ball appears with
                            // its pulsing shadow.
                            tp = animCounter - 100;
                            for (int i = 0; i < 3; i++)
                            {
                                pos = new Vector2((cx - 8), (i * 48) - 20);
                                g.spriteBatch.Draw(ASprite.images[45], pos, g.makeColor(Color.White, (30f - tp) / 30f));
                            }
                            Rectangle flash = new Rectangle(0, 0, g.bufferW, g.bufferH);
                            if (tp < 10)
                            {
                                g.spriteBatch.Draw(g.pixel, flash, g.makeColor(Color.White, (10f - tp) / 10f));
                            }
                            pos = new Vector2((cx - 17), 116 + bounce);
                            // Shadow alpha (30 - |30 - pulseloop|) / 30 rises from 0 to 1 and back
                            // over the 60-update pulse.
                            g.spriteBatch.Draw(ASprite.images[13], pos, g.makeColor(Color.Black, (30f - Math.Abs(30 - pulseloop)) / 30f));
                            pos = new Vector2((cx - 9), 123 + bounce);
                            g.spriteBatch.Draw(ball, pos, Color.White);
                        }
                        else
                        {
                            // From 130 on, blobs are drawn first so the shadow and ball cover
                            // them.
                            foreach (FlyingBlob b in blobs)
                            {
                                b.Draw();
                            }
                            pos = new Vector2((cx - 17), 116 + bounce);
                            g.spriteBatch.Draw(ASprite.images[13], pos, g.makeColor(Color.Black, (30f - Math.Abs(30 - pulseloop)) / 30f));
                            pos = new Vector2((cx - 9), 123 + bounce);
                            g.spriteBatch.Draw(ball, pos, Color.White);
                        }

                        // The title appears after 110 and is raised 30 pixels in HD.
                        if (animCounter > 110)
                        {
                            int offset = 0;
                            if (g.HD)
                            {
                                offset = 30;
                            }
                            pos = new Vector2(cx - (title.Width / 2), g.bufferH - 120 - offset);
                            g.spriteBatch.Draw(title, pos, Color.White);
                            pos = new Vector2(cx - 114, g.bufferH - 74 - offset);
                            g.spriteBatch.DrawString(g.bold, "Tale of the Nefarious Necromancers", pos, new Color(247, 202, 61));
                        }

                        if (animCounter > 150)
                        {
                            if (g.playerDataLoaded)
                            {
                                // BtContinue exists only when SwitchTo added it.
                                if (BtContinue != null)
                                {
                                    BtContinue.Visible = true;
                                }
                                BtNewGame.Visible = true;
                                BtMute.visible = true;
                            }
                            else
                            {
                                // Until player data is loaded, the buttons stay hidden and this
                                // notice shows in the top-left corner instead.
                                g.spriteBatch.DrawString(g.font, "Loading Player Data" + g.elipsis(), new Vector2(0, 0), new Color(247, 202, 61));
                            }
                        }

                        if (dispSaveWarning)
                        {
                            int width = 200;
                            int height = 100;
                            pos = new Vector2((g.bufferW / 2) - (width / 2), (g.bufferH / 2) - (height / 2));
                            Rectangle box = new Rectangle((int)pos.X, (int)pos.Y, width, height);
                            g.spriteBatch.Draw(g.pixel, box, Color.Orange);
                            box.X += 2;
                            box.Y += 2;
                            box.Width -= 4;
                            box.Height -= 4;
                            g.spriteBatch.Draw(g.pixel, box, Color.SteelBlue);
                            pos = new Vector2(box.X + 3, box.Y + 3);
                            if (g.players.device(1) != null)
                            {
                                g.spriteBatch.DrawString(g.font, "Game will save automatically\nafter battle. Do not remove\nstorage device when you see\n\"Saving...\" on screen.", pos, Color.White);
                            }
                            else
                            {
                                g.spriteBatch.DrawString(g.font, "No storage device selected,\nyou will be able to set one\nafter battle.", pos, Color.White);
                            }
                            pos = new Vector2(box.X + box.Width - 16, box.Y + box.Height - 16);
                            g.spriteBatch.Draw(g.imgs.A, pos, Color.White);
                            pos.X -= (int)g.font.MeasureString("Continue ").X;
                            g.spriteBatch.DrawString(g.font, "Continue", pos, Color.White);
                        }

                        // Buttons are drawn last, on top of the scene.
                        controls.Draw();
                    }
                    break;
            }
        }

        /// <summary>
        /// Triangle wave in integer steps, rising from 0 to range at i = max / 2 and falling back
        /// toward 0 at max. With max 300 and range 8, i = 75 gives 4, i = 150 gives 8 and i = 225
        /// gives 4.
        /// </summary>
        private int cycle(int i, int max, int range)
        {
            if (i < max / 2)
            {
                return range * i / (max / 2);
            }
            return range * (max - i) / (max / 2);
        }
    }
}
