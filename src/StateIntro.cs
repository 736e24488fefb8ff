/*
 * Runs a timed intro of six panels. Update counts calls in timer1, and Draw picks the panel whose
 * stage bound timer1 is still below; the first four panels show art, and each panel fades in and
 * out through a black overlay. Init must run first to load the art and the song that the
 * constructor and Draw use. Past stage6, or on Start or A, the intro pops itself, switches music
 * and puts a StateDialog at the front of the state stack.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Tactics {
    class StateIntro:State {
        int timer1 = 0;
        /// <summary>
        /// Cumulative Update counts at which each panel ends: 400 ticks each, and 450 for the last.
        /// </summary>
        const int stage1 = 400, stage2 = 800, stage3 = 1200,
            stage4 = 1600, stage5 = 2000, stage6 = 2450;
        static Texture2D b1, b2, b3, b4;

        public static Song song;

        public StateIntro() {
            g.PlayMusic(song, false, 0.7f);
        }

        public static void Init() {
            b1 = g.LoadImg("UI/art/necromancers", false);
            b2 = g.LoadImg("UI/art/attack", false);
            b3 = g.LoadImg("UI/art/legionairre", false);
            b4 = g.LoadImg("UI/art/army", false);

            song = g.con.Load<Song>("music/intro");
        }

        public override void Update() {
            timer1++;
            
            if (timer1 > stage6 || g.player.pressed(Buttons.Start) || g.player.pressed(Buttons.A)) {
                g.statePop(1);
                g.PlayMusic(g.musicBattle[0], true, 0.7f);
                // g.stateStack[0] is read before Insert runs, so the dialog receives the state at
                // the front after the pop and then takes its place.
                g.stateStack.Insert(0, new StateDialog(1, g.stateStack[0]));
            }
        }

        public override void Draw() {
            Vector2 textPos, pos;
            string s;

            Color col = Color.Goldenrod;

            // The art sits 200 pixels left of centre and is centred vertically. Captions on the
            // art panels start 65 pixels right of the art's left edge.
            pos = new Vector2(g.bufferW / 2 - 200, g.bufferH / 2 - b1.Height / 2);
            if (g.widescreen)
                pos.X += 40;
            int x = (int)pos.X + 65;

            // A fixed 0.8 black layer goes under every panel. Each panel's own overlay, drawn
            // last, carries the fade.
            DrawFadeOverlay(.8F, Color.Black);

            int fadetime = 30;
            int holdtime = 60;

            if (timer1 < stage1) { //art->banner
                s = breakLines("Necromancers cast a spell_across the land");
                textPos = new Vector2(x, (int)(g.bufferH / 2 - g.fontLarger.MeasureString(s).Y / 2));
                g.spriteBatch.DrawString(g.fontLarger, s, textPos, col);
                g.spriteBatch.Draw(b1, pos, Color.White);
                DrawFadeOverlay(getFade(timer1, 0, stage1, fadetime), Color.Black);
            } else if (timer1 < stage2) {
                s = breakLines("It found all the most_powerful warriors");
                textPos = new Vector2(x, (int)(g.bufferH / 2 - g.fontLarger.MeasureString(s).Y / 2));
                g.spriteBatch.DrawString(g.fontLarger, s, textPos, col);
                g.spriteBatch.Draw(b2, pos, Color.White);
                DrawFadeOverlay(getFade(timer1, stage1, stage2, fadetime), Color.Black);
            } else if (timer1 < stage3) {
                s = breakLines("And possessed them");
                textPos = new Vector2(x, (int)(g.bufferH / 2 - g.fontLarger.MeasureString(s).Y / 2));
                g.spriteBatch.DrawString(g.fontLarger, s, textPos, col);
                g.spriteBatch.Draw(b3, pos, Color.White);
                DrawFadeOverlay(getFade(timer1, stage2, stage3, fadetime), Color.Black);
            } else if (timer1 < stage4) {
                s = breakLines("Soon, the necromancers_had an army");
                textPos = new Vector2(x, (int)(g.bufferH / 2 - g.fontLarger.MeasureString(s).Y / 2));
                g.spriteBatch.DrawString(g.fontLarger, s, textPos, col);
                g.spriteBatch.Draw(b4, pos, Color.White);
                DrawFadeOverlay(getFade(timer1, stage3, stage4, fadetime), Color.Black);
            } else if (timer1 < stage5) {
                // The spaces after the break indent the second line within the horizontally
                // centred block.
                s = breakLines("But even in the world's_       darkest hour");
                textPos = new Vector2((int)(g.bufferW / 2 - g.fontLarger.MeasureString(s).X / 2), (int)(g.bufferH / 2 - g.fontLarger.MeasureString(s).Y / 2));
                g.spriteBatch.DrawString(g.fontLarger, s, textPos, Color.White);
                DrawFadeOverlay(getFade(timer1, stage4, stage5, fadetime), Color.Black);
            } else if(timer1 < stage6) {
                s = breakLines("There is still hope");
                textPos = new Vector2((int)(g.bufferW / 2 - g.fontLarger.MeasureString(s).X / 2), (int)(g.bufferH / 2 - g.fontLarger.MeasureString(s).Y / 2));
                g.spriteBatch.DrawString(g.fontLarger, s, textPos, Color.White);
                // For the first holdtime ticks, the fade-in uses fadetime; after that div becomes
                // holdtime, so the fade-out spans the last 60 ticks. Example: tick 2420 gives 1 -
                // (2450 - 2420) / 60 = 0.5.
                if(timer1 <= stage5+holdtime)
                    DrawFadeOverlay(getFade(timer1, stage5, stage6, fadetime), Color.Black);
                else
                    DrawFadeOverlay(getFade(timer1, stage5, stage6, holdtime), Color.Black);
            }
        }

        public string breakLines(string str) {
            return str.Replace("_", "\n");
        }

        //linear animation
        float getFade(int curr, int min, int max, int div) {
            // Returns 1 at min, falling linearly to 0 at min + div, then 0 through the middle,
            // then rising to reach 1 at max. Example with min 0, max 400 and div 30: tick 15 gives
            // 0.5, tick 200 gives 0 and tick 385 gives 0.5.
            if(curr < min+div)
                return 1.0F - (float)(curr-min) / div;
            if (curr > max - div)
                return 1.0F - (float)(max - curr) / div;
            return 0;
        }

        private void DrawFadeOverlay(float fade, Color color) {
            Rectangle r = new Rectangle(0, 0, g.render.Width, g.render.Height);
            Color c = g.makeColor(color, fade);
            g.spriteBatch.Draw(g.pixel, r, c);
        }
    }
}
