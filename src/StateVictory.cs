/*
 * Plays the victory sequence as a four-phase state machine. Scroll slides the title in while
 * timer1 counts down, Wait reveals any unlock text and waits for input, Fade lowers the music and
 * whitens the screen before recording the win and saving, and Save reports the outcome and lets
 * the player retry or continue. The constructor settles what is unlocked. In normal mode that is
 * the encounter's own unlockable if it is not owned yet; in hard mode it depends on the count of
 * encounters beaten on hard, including this one. Encounter state 1 marks a normal-mode win and
 * state 2 a hard-mode win.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tactics
{
    class StateVictory : State
    {
        private enum EStateVictory
        {
            Fade,
            Wait,
            Scroll,
            Save
        }

        /// <summary>
        /// A frame countdown shared by the Scroll phase, from SCROLL_MAX, and the Fade phase, from
        /// FADE_MAX; Update lowers it by one per frame and stops at 0.
        /// </summary>
        private int timer1;
        private int unlockActor;
        private int hardlevels;
        /// <summary>
        /// Holds 100 unless a next hard-mode threshold applies; Draw shows the count only when it
        /// is below 99.
        /// </summary>
        private int hardlevelsleft;
        /// <summary>
        /// Counts frames spent in Wait; the unlock text appears in steps at 40, 80 and 120, and
        /// input is accepted after 150.
        /// </summary>
        private int textRevealTimer;
        private bool waitingForDevice;
        private EStateVictory state;
        const int SCROLL_MAX = 30;
        const int FADE_MAX = 200;
        const int HARD_1 = 5;
        const int HARD_2 = 10;
        const int HARD_3 = 20;

        public StateVictory()
        {
            // The sequence always begins in Scroll, with the title off screen.
            timer1 = SCROLL_MAX;
            state = EStateVictory.Scroll;
            g.map.selectedActor = null;
            unlockActor = 0;
            hardlevels = 0;
            hardlevelsleft = 100;
            textRevealTimer = 0;

            if (!g.inHardMode && !g.availableActors.Contains(g.currEncounter.unlockable))
                unlockActor = g.currEncounter.unlockable;
            else if (g.inHardMode && g.currEncounter.state < 2)
            {
                foreach (Encounter e in g.encounters)
                    if (e.state == 2)
                        hardlevels++;
                // Counts this battle too, since the guard above ensures it is not yet at state 2.
                hardlevels++;
                // With four other hard wins, hardlevels is 5 and class 5 unlocks if not yet owned.
                // If it is already owned, the chain falls through and hardlevelsleft becomes 10 -
                // 5 = 5.
                if (hardlevels == HARD_1 && !g.availableActors.Contains(5))
                    unlockActor = 5;
                else if (hardlevels == HARD_2 && !g.availableActors.Contains(2))
                    unlockActor = 2;
                else if (hardlevels == HARD_3 && !g.availableActors.Contains(4))
                    unlockActor = 4;
                else if (hardlevels < HARD_1)
                    hardlevelsleft = HARD_1 - hardlevels;
                else if (hardlevels < HARD_2)
                    hardlevelsleft = HARD_2 - hardlevels;
                else if (hardlevels < HARD_3)
                    hardlevelsleft = HARD_3 - hardlevels;
            }
            g.PlayMusic(g.musicVictory, true, 0.7f);
        }

        public override void Update()
        {
            // The decrement runs before the switch, so a phase that sets timer1 starts counting
            // down on the following frame.
            if (timer1 > 0) 
                timer1--;
            switch (state)
            {
                case EStateVictory.Fade:
                    // Multiplying by 0.99 each frame leaves about 0.13 of the starting volume
                    // after 200 frames; any exception from the media player is ignored.
                    try { MediaPlayer.Volume *= 0.99f; }
                    catch (Exception) { }
                    // Each branch ends in save(), which switches to Save, so the win is recorded
                    // only once.
                    if (timer1 == 0)
                    {
                        if (!g.inHardMode && g.currEncounter.state < 1)
                        {
                            g.encounterbeaten = g.currEncounter.id;
                            g.encounters[g.encounterbeaten].state = 1;
                            if (unlockActor > 0)
                                g.addActor(unlockActor);
                            save();
                        }
                        else if (g.inHardMode && g.currEncounter.state < 2)
                        {
                            g.encounterbeaten = g.currEncounter.id;
                            g.encounters[g.encounterbeaten].state = 2;
                            if (unlockActor > 0)
                                g.addActor(unlockActor);
                            save();
                        }
                        else
                            save();
                    }
                    break;
                case EStateVictory.Wait:
                    textRevealTimer++;
                    // Input is taken at once when nothing was unlocked; otherwise it waits until
                    // all the unlock text has appeared.
                    if (textRevealTimer > 150 || unlockActor == 0)
                        if (g.keys.press(Keys.Space) || g.keys.press(Keys.Enter) || g.mouse.click())
                        {
                            timer1 = FADE_MAX;
                            state = EStateVictory.Fade;
                        }
                    break;
                case EStateVictory.Scroll:
                    if (timer1 == 0)
                        state = EStateVictory.Wait;
                    break;
                case EStateVictory.Save:
                    // The save outcome is read only after g.saveDone reports that saving has
                    // finished.
                    if (g.saveDone)
                    {
                        // After the player picked a new device with Y, the save is retried once
                        // that device selection is finished.
                        if (g.players.finishedSetDevice(1) && waitingForDevice)
                        {
                            save();
                            waitingForDevice = false;
                        }
                        else
                        {
                            // Continuing is automatic on success; after a failure it needs A,
                            // while Y starts a device change instead.
                            bool cont = false;
                            if (g.saved)
                                cont = true;
                            else if (g.player.pressed(Buttons.A))
                                cont = true;
                            else if (g.player.pressed(Buttons.Y))
                            {
                                g.players.setDevice(1);
                                waitingForDevice = true;
                            }

                            if (cont)
                            {
                                // For encounter id 41, the credits state is pushed instead of
                                // popping back.
                                if (g.currEncounter.id == 41)
                                {
                                    g.stateStack.Insert(0, new StateCredits());
                                    return;
                                }
                                g.inHardMode = false;
                                // Hard mode is cleared before four states are popped from the
                                // stack.
                                g.statePop(4);
                            }
                        }
                    }
                    break;
            }
        }

        private void save()
        {
            g.saveGame();
            state = EStateVictory.Save;
        }

        public override void Draw()
        {
            // While saving, the scene is fully covered in black and only the save status is drawn.
            if (state == EStateVictory.Save)
            {
                DrawFadeOverlay(1, Color.Black);
                if (!g.saveDone)
                {
                    Vector2 pos = new Vector2(g.bufferW / 2, g.bufferH / 2 - 20);
                    pos.X = pos.X - (int)(g.fontLarger.MeasureString("Saving...").X / 2);
                    g.spriteBatch.DrawString(g.fontLarger, "Saving...", pos, Color.Goldenrod);
                }
                else if (!g.saved)
                {
                    // The block is centred on the heading, with the A and Y icons stacked to the
                    // left of their two text lines.
                    Vector2 pos = new Vector2(g.bufferW / 2, g.bufferH / 2 - 90);
                    pos.X = pos.X - ((int)(g.fontLarger.MeasureString("There was a problem saving").X / 2) + 5);
                    g.spriteBatch.DrawString(g.fontLarger, "There was a problem saving", pos, Color.Goldenrod);
                    pos.Y += 30;
                    Vector2 picPos = new Vector2(pos.X + 8, pos.Y);
                    g.spriteBatch.Draw(g.imgs.A, picPos, Color.White);
                    picPos.Y = picPos.Y + 23;
                    g.spriteBatch.Draw(g.imgs.Y, picPos, Color.White);
                    pos.X += 24;
                    g.spriteBatch.DrawString(g.font, "to continue without saving", pos, Color.White);
                    pos.Y += 22;
                    g.spriteBatch.DrawString(g.font, "to select a new device and try again", pos, Color.White);
                    pos.Y += 24;
                    pos.X -= 24;
                    g.spriteBatch.DrawString(g.font, g.saveFailedReason, pos, Color.Goldenrod);
                }
            }
            else
            {
                // Every other phase draws the state beneath first, then overlays.
                g.stateStack[1].Draw();
                if (state == EStateVictory.Scroll)
                {
                    // The white tint rises from 0 to 0.4 as timer1 falls; for example, at timer1
                    // 15 the alpha is 0.4 * 0.5 = 0.2.
                    DrawFadeOverlay(0.4f * (1f - timer1 / (float)SCROLL_MAX), Color.White);
                    DrawTitle("Victory!", Color.Green, timer1);
                }
                else
                {
                    DrawFadeOverlay(0.4f, Color.White);
                    DrawTitle("Victory!", Color.Green, 0);
                }

                if (unlockActor > 0)
                {
                    // Each line of the unlock text appears once its textRevealTimer threshold has
                    // passed.
                    if (textRevealTimer > 40)
                    {
                        Vector2 pos = new Vector2(g.bufferW / 2, g.bufferH / 2 - 130);
                        pos.X = pos.X - (int)(g.fontLarger.MeasureString("Congratulations!").X / 2);
                        g.spriteBatch.DrawString(g.fontLarger, "Congratulations!", pos, Color.Black);
                    }
                    if (textRevealTimer > 80)
                    {
                        Vector2 pos = new Vector2(g.bufferW / 2, g.bufferH / 2 - 105);
                        pos.X = pos.X - (int)(g.font.MeasureString("New character unlocked:").X / 2);
                        g.spriteBatch.DrawString(g.font, "New character unlocked:", pos, Color.Black);
                    }
                    if (textRevealTimer > 120)
                    {
                        Vector2 pos = new Vector2(g.bufferW / 2 - 25, g.bufferH / 2 - 93);
                        // Centres the combined width of the portrait and the name, where 70 is the
                        // horizontal offset of the name from the portrait.
                        pos.X = pos.X - (int)((g.font.MeasureString(Actor.name(unlockActor)).X + 70) / 2);
                        g.spriteBatch.Draw(Actor.getImg(unlockActor), pos, Color.White);
                        pos.X = pos.X + 70;
                        pos.Y = pos.Y + 23;
                        g.spriteBatch.DrawString(g.fontLarger, Actor.name(unlockActor), pos, Color.Black);
                    }
                }
                else if (g.inHardMode && hardlevelsleft < 99)
                {
                    Vector2 pos = new Vector2(g.bufferW / 2, g.bufferH / 2 - 90);
                    pos.X = pos.X - (int)(g.fontLarger.MeasureString("Win " + hardlevelsleft + " more battles").X / 2);
                    g.spriteBatch.DrawString(g.fontLarger, "Win " + hardlevelsleft + " more battles", pos, Color.Black);
                    pos = new Vector2(g.bufferW / 2, g.bufferH / 2 + 60);
                    pos.X = pos.X - (int)(g.fontLarger.MeasureString("to unlock a new warrior!").X / 2);
                    g.spriteBatch.DrawString(g.fontLarger, "to unlock a new warrior!", pos, Color.Black);
                }
                // During Fade, a second white layer goes from transparent to opaque as timer1 runs
                // from FADE_MAX to 0.
                if (state == EStateVictory.Fade)
                    DrawFadeOverlay(1f - timer1 / (float)FADE_MAX, Color.White);
            }
        }

        /// <summary>
        /// Covers the whole render target with the colour at the given alpha.
        /// </summary>
        private void DrawFadeOverlay(float fade, Color color)
        {
            Rectangle rec = new Rectangle(0, 0, g.render.Width, g.render.Height);
            Color col = g.makeColor(color, fade);
            g.spriteBatch.Draw(g.pixel, rec, col);
        }

        /// <summary>
        /// Slides the title in from the right edge while two 2-pixel rules of the same width slide
        /// in from the left, both arriving when step reaches 0.
        /// </summary>
        private void DrawTitle(string text, Color color, int step)
        {
            int size = (int)g.fontBigNums.MeasureString(text).X;
            step = SCROLL_MAX - step;
            int left = g.bufferW / 2 - size / 2;
            int top = g.bufferH / 2 - SCROLL_MAX;
            Rectangle rec = new Rectangle(0, 0, size, 2);
            Vector2 pos = new Vector2(0, top);
            // With bufferW 640 and a text width of 200, left is 220; halfway (step 15), x is 640 -
            // 420 * 15 / 30 = 430, and at step 30 it is 220.
            pos.X = g.bufferW - (g.bufferW - left) * step / SCROLL_MAX;
            g.spriteBatch.DrawString(g.fontBigNums, text, pos, color);
            // The rules start fully off screen at -size and end aligned with the text at left.
            rec.X = (left + size) * step / SCROLL_MAX - size;
            rec.Y = top + 5;
            g.spriteBatch.Draw(g.pixel, rec, color);
            rec.Y = top + 50;
            g.spriteBatch.Draw(g.pixel, rec, color);
        }
    }
}
