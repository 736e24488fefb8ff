/*
 * Runs the overworld map. The party stands on tile (x, y), moves along paths with the arrow keys
 * or the arrow controls, and can drag the view with the mouse. The Fight button or the party
 * marker starts the encounter in targetEncounter. Update drives a small state machine: handlers
 * write nState, and Update copies it into state at the start of the next frame. The camera is
 * recomputed every frame from the party tile, a stepping animation offset and the drag offset.
 * After an encounter is beaten, Reveal uncovers its new path step by step and may go straight into
 * a Move.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tactics
{
    class StateWorld : State
    {
        private enum EWorldState { WaitForAction, Move, Fade, Reveal };

        public int x, y;
        private int camerax, cameray;
        private int cameraoffx, cameraoffy;
        private int useroffx, useroffy;
        /// <summary>
        /// nState is the requested state, state is the current one and lState is last frame's
        /// state. Comparing lState with state is how entering WaitForAction is detected.
        /// </summary>
        private EWorldState nState, lState, state;
        private EWorldState afterReveal;
        private int timer1;
        private int timer2;
        public int targetEncounter;
        private Direction lastdir;
        /// <summary>
        /// Draw does nothing until the first Update has run and cleared this flag.
        /// </summary>
        private bool dontDraw;
        private int cloudx, cloudy;
        int holdTimer;
        ControlArray controls;
        CButton btFight;
        

        static Texture2D mapcloud;

        public StateWorld() {
            dontDraw = true;
            this.x = g.encounters[g.savedEncounter].x;
            this.y = g.encounters[g.savedEncounter].y;
            cameraoffx = cameraoffy = 0;
            useroffx = useroffy = 0;
            timer1 = timer2 = 0;
            // adjustCamera has to run before MakeControls, because the controls are placed
            // relative to camerax and cameray.
            adjustCamera();
            this.targetEncounter = g.savedEncounter;
            this.nState = EWorldState.WaitForAction;
            MakeControls();
            this.lastdir = new Direction();
        }

        public static void Init()
        {
            mapcloud = g.LoadImg("UI/map cloud", false);
        }

        public override void SwitchTo()
        {
            g.PlayMusic(g.musicMap, true, 0.4f);
        }

        private void MakeControls()
        {
            controls = new ControlArray();

            // Initialize directional arrows
            Direction d;
            for (int i = 0; i < 4; i++)
            {
                d = new Direction(i);
                // An arrow is added only where the neighbouring world cell is greater than 1. With
                // the party at x = 10 and camerax = 0, the East arrow's x is 160 + 8 + 24 = 192.
                if (g.world.world[x + d.X(), y + d.Y()] > 1)
                {
                    int arrx = 16 * x - camerax + 8 + 24 * d.X();
                    int arry = 16 * y - cameray + 8 + 24 * d.Y();
                    CMapArrow arrow = new CMapArrow(arrx, arry, d);
                    arrow.Clicked += new ArrowClickedHandler(ArrowClicked);
                    controls.Add(arrow);
                }
            }

            // Initialize clickable party marker
            CMapLocator locate = new CMapLocator(16 * x - camerax, 16 * y - cameray);
            locate.Clicked += new ClickedHandler(MinifigClicked);

            controls.Add(locate);

            // "Fight" button
            int buttonWidth = 80;
            // The button is centered horizontally 24 pixels above the bottom edge. Its width is
            // then forced to 80, and it shares MinifigClicked with the party marker.
            btFight = new CButton(g.bufferW / 2 - buttonWidth / 2, g.bufferH - 24, "Fight!");
            btFight.w = buttonWidth;
            btFight.AddKeyHandler(Keys.Enter);
            btFight.AddKeyHandler(Keys.Space);
            btFight.Clicked += new ClickedHandler(MinifigClicked);
            controls.Add(btFight);
        }

        private void ArrowClicked(Direction dir)
        {
            scrollIfCan(dir);
        }

        private void MinifigClicked()
        {
            nState = EWorldState.Fade;
            // Hard mode is cleared on every start; StateBattleManager reads it when it builds each
            // battle.
            g.inHardMode = false;
            timer1 = 60;
        }
        
        private void jumpToEncounter1()
        {
            g.currBattle = 0;
            g.currEncounter = g.encounters[1];

            //Hard-coded squad for the first battle
            int[] squad = { 7, 57 };

            List<int[]> bargs = new List<int[]>();
            bargs.Add(squad);
            bargs.Add(g.encounters[1].battles[0].enemies);

            // Each Insert(0) goes in front of the previous one, so from index 0 the stack ends up
            // as StateIntro, StateBattle, StateBattleManager, StateBattlePrep.
            g.stateStack.Insert(0, new StateBattlePrep());
            g.stateStack.Insert(0, new StateBattleManager(g.encounters[1], squad));
            g.stateStack.Insert(0, new StateBattle(bargs, false, new bool[] { false, true }));
            g.stateStack.Insert(0, new StateIntro());
        }

        public override void Update()
        {
            if (g.encounters[1].state == -1 && g.encounterbeaten <= 0) { jumpToEncounter1(); }

            dontDraw = false;
            if (timer1 > 0) { timer1--; }
            lState = state;
            state = nState;
            // The animation offset is cleared every frame and set again after the switch only
            // while a step is being animated.
            cameraoffx = cameraoffy = 0;

            if (g.keys.press(Keys.Escape) || g.keys.press(Keys.Back))
            {
                g.statePush(StateMessageBox.CreateYesNo("Are you sure you want to_return to the title screen?", g.stateStack[1], this));
            }
            // While hidden, the button ignores clicks and keys, because CButton.Update checks
            // visible.
            btFight.visible = (state == EWorldState.WaitForAction);
            // Controls are updated before the switch, so their handlers can set nState this frame.
            // A click they take marks the mouse as handled, which skips the drag below.
            controls.Update();

            switch (state)
            {
                case EWorldState.WaitForAction:

                    // Check for mid-transit encounters
                    if (g.encounterbeaten > 0)
                    {
                        nState = EWorldState.Reveal;
                        // When the beaten encounter has exactly one unrevealed path, the party
                        // walks along it to the encounter at its end once the reveal finishes.
                        // Otherwise it waits. The controls are emptied while the reveal runs.
                        if (g.world.unrevealedPaths(g.encounters[g.encounterbeaten]) == 1)
                        {
                            afterReveal = EWorldState.Move;
                            targetEncounter = g.world.leadsTo(
                                g.encounters[g.encounterbeaten],
                                g.world.unrevealedPathDir(g.encounters[g.encounterbeaten]),
                                true);
                        }
                        else
                        {
                            afterReveal = EWorldState.WaitForAction;
                        }
                        controls = new ControlArray();
                    }
                    else
                    {
                        if (lState != state) { MakeControls(); }

                        timer1 = 0;
                        // Only one arrow key is acted on per frame, checked in the order Down, Up,
                        // Left, Right.
                        if (g.keys.press(Keys.Down)) { scrollIfCan(new Direction(0, 1)); }
                        else if (g.keys.press(Keys.Up)) { scrollIfCan(new Direction(0, -1)); }
                        else if (g.keys.press(Keys.Left)) { scrollIfCan(new Direction(-1, 0)); }
                        else if (g.keys.press(Keys.Right)) { scrollIfCan(new Direction(1, 0)); }
                        else
                        {
                            if (!g.mouse.handled)
                            {
                                if (g.mouse.held() || (g.mouse.rHeld()))
                                {
                                    useroffx += g.mouse.dx;
                                    useroffy += g.mouse.dy;

                                    // Clamp the camera to sensible bounds
                                    if (g.bufferW > World.background.Width) { useroffx = 0; }
                                    else if (camerax - useroffx + g.bufferW > 800) { useroffx = -(800 - camerax - g.bufferW); }
                                    else if (camerax - useroffx < 0) { useroffx = camerax; }

                                    if (g.bufferH > World.background.Height) { useroffy = 0; }
                                    else if (cameray - useroffy + g.bufferH > 800) { useroffy = -(800 - cameray - g.bufferH); }
                                    else if (cameray - useroffy < 0) { useroffy = cameray; }
                                }
                            }
                        }
                    }
                    
                // End WaitForAction
                    break;

                case EWorldState.Move:
                    useroffx = useroffy = 0;
                    if (timer1 <= 0)
                    {
                        // The party advances one tile every 8 frames.
                        timer1 = 8;
                        // The party stops once the cell under it holds -targetEncounter, and that
                        // encounter becomes the saved one. Otherwise it steps one tile in the
                        // direction dirTo returns.
                        if (g.world.world[x, y] == -targetEncounter)
                        {
                            nState = EWorldState.WaitForAction;
                            g.savedEncounter = targetEncounter;
                        }
                        else
                        {
                            lastdir = g.world.dirTo(x, y, targetEncounter);
                            x += lastdir.X();
                            y += lastdir.Y();
                        }
                    }
                // End Move
                    break;

                case EWorldState.Fade:
                    useroffx = useroffy = 0;
                    {
                        g.currBattle = 0;
                        g.currEncounter = g.encounters[targetEncounter];
                        g.stateStack.Insert(0, new StateBattlePrep());
                        // state is reset as well as nState, so on the next frame lState equals
                        // state and the controls are not rebuilt.
                        state = nState = EWorldState.WaitForAction;
                    }
                    break;

                case EWorldState.Reveal:
                    useroffx = useroffy = 0;
                    // Each reveal step plays a tick and waits 20 frames. When setNextPathStep
                    // returns false, the machine moves to afterReveal and clears encounterbeaten.
                    if (timer1 == 0)
                    {
                        g.PlaySound(g.tick);
                        if (g.world.setNextPathStep(g.encounters[g.encounterbeaten]))
                        {
                            timer1 = 20;
                        }
                        else
                        {
                            nState = afterReveal;
                            g.encounterbeaten = 0;
                        }
                    }
                    break;
                    
            }

            // After a one-tile step, timer1 is 8, so the camera is held back 16 pixels and then
            // catches up 2 pixels per frame as timer1 counts down. The frame on which the party
            // arrives is excluded.
            if (state == EWorldState.Move && nState != EWorldState.WaitForAction)
            {
                cameraoffx = timer1 * 2 * lastdir.X();
                cameraoffy = timer1 * 2 * lastdir.Y();
            }
            adjustCamera();
        }

        private void scrollIfCan(Direction dir)
        {
            int therex = x + dir.X(), therey = y + dir.Y();
            // A positive result is the encounter that the neighbouring tile leads to. The controls
            // are emptied to hide the arrows during the move, and they are rebuilt on return to
            // WaitForAction.
            int there = g.world.leadsTo(therex, therey, dir, false);
            if (there > 0)
            {
                targetEncounter = there;
                nState = EWorldState.Move;
                controls = new ControlArray();
                return;
            }
            g.PlaySound(g.halt, 0.7f);
        }

        public override void Draw()
        {
            // timer2 runs from 180 down to 0 and wraps, and it keeps counting even while drawing
            // is skipped.
            if (timer2 > 0) { timer2--; }
            else { timer2 = 180; }

            if (dontDraw) { return; }

            int cx, cy;
            cx = camerax - useroffx;
            cy = cameray - useroffy;
            
            
            g.world.draw(cx, cy);
            foreach (Encounter enc in g.encounters)
            {
                enc.draw(cx, cy);
            }
            g.spriteBatch.Draw(World.minifig, new Vector2(x*16-cx,y*16-cy), Color.White);
            
            // The name is drawn only while the party is at rest and the view is not dragged, so
            // the offsets added to its position are 0 there.
            if (nState == EWorldState.WaitForAction && useroffx == 0 && useroffy == 0)
            {
                g.spriteBatch.DrawString(g.fontLarger, Encounter.name(targetEncounter), new Vector2(55 + useroffx, 32 + useroffy), Color.Gold);
                g.spriteBatch.DrawString(g.largerHilite, Encounter.name(targetEncounter), new Vector2(55 + useroffx, 32 + useroffy), Color.Black);
            }
            if (g.encounters[41].state < 1)
            {
                // The two clouds drift horizontally through cycle, with the second 45 frames out
                // of phase with the first.
                g.spriteBatch.Draw(mapcloud, new Vector2(cycle(timer2 % 180, 180, 4) + 690 - camerax + useroffx, 700 - cameray + useroffy), Color.White);
                g.spriteBatch.Draw(mapcloud, new Vector2(cycle((timer2+45) % 180, 180, 4) + 670 - camerax + useroffx, 706 - cameray + useroffy), Color.White);
            }

            controls.Draw();

            if (state == EWorldState.Fade)
            {
                DrawFadeOverlay(timer1 / 60f, Color.White);
            }
        }

        private void DrawFadeOverlay(float fade, Color color)
        {
            Rectangle r = new Rectangle(0, 0, g.render.Width, g.render.Height);
            // The fade is transparent at timer1 = 60 and fully opaque at 0.
            Color c = g.makeColor(color, 1f - fade);

            g.spriteBatch.Draw(g.pixel, r, c);
        }

        public void adjustCamera()
        {
            // This centers the middle of the party's 16-pixel tile. For x = 20 and bufferW = 320:
            // 320 - 160 - 8 = 152. It then clamps to 0 and to 800 - bufferW, and when the buffer
            // is wider than the background it centers the background with a negative origin.
            camerax = 16 * x - (g.bufferW / 2) - 8 - cameraoffx;
            cameray = 16 * y - (g.bufferH / 2) - 8 - cameraoffy;

            // Clamp the camera to sensible bounds
            if (camerax < 0) { camerax = 0; }
            if (cameray < 0) { cameray = 0; }
            if (g.bufferW > World.background.Width) { camerax = -(g.bufferW/2 - World.background.Width/ 2); }
            else if (camerax + g.bufferW > 800) { camerax = 800 - g.bufferW; }
            if (g.bufferH > World.background.Height) { cameray = -(g.bufferH / 2 - World.background.Height / 2); }
            else if (cameray + g.bufferH > 800) { cameray = 800 - g.bufferH; }

            if (controls != null)
            {
                foreach (Control control in controls.controls)
                {
                    // The arrows and the marker are shifted by the negated drag, so their hit
                    // tests and drawing line up with the dragged view.
                    if (control is CMapArrow) { ((CMapArrow)control).Offset(-useroffx, -useroffy); }
                    if (control is CMapLocator) { ((CMapLocator)control).Offset(-useroffx, -useroffy); }
                }
            }
        }

        private int cycle(int i, int max, int range)
        {
            // This is a triangle wave. With max = 180 and range = 4: i = 45 gives 4 * 45 / 90 = 2,
            // i = 135 gives 2 on the way down, and the exact midpoint, 90, returns range - 1 = 3.
            if (i < max / 2) { return range * i / (max/2); }
            if (i > max/2) { return range * (max - i) / (max / 2); }
            return range - 1;
        }
    }
}
