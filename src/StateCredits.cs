/*
 * Runs the closing credits as a timed slideshow, then waits for a click or key and fades to black.
 * Four parallel lists hold, per page, a heading, an optional second line, a body and an actor
 * image number. All four are indexed by credit, so they must stay the same length. Update counts
 * timer1 down and moves through the Credits, Wait and Fade phases. Draw reads the same timer to
 * fade each page out and reveal its lines in steps, and when the final fade ends Update calls
 * g.statePop(5).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Tactics
{
    class StateCredits : State
    {
        enum EStateCredits
        {
            Credits,
            Wait,
            Fade,
        }

        /// <summary>
        /// Ticks each page stays up; Update counts timer1 down from this value.
        /// </summary>
        const int TIMER_MAX = 500;
        /// <summary>
        /// Final stretch of a page, in ticks, over which it fades out.
        /// </summary>
        const int FADE_MAX = 100;

        int timer1;
        int credit;
        int clickTimer;

        EStateCredits state;

        List<String> header;
        List<String> text;
        List<String> sub;
        List<int> actors;

        /// <summary>
        /// Clears g.map.selectedActor, builds the pages and starts the victory music. The first
        /// page shows at once with a full timer.
        /// </summary>
        public StateCredits()
        {
            this.timer1 = TIMER_MAX;
            state = EStateCredits.Credits;
            g.map.selectedActor = null;
            credit = 0;

            this.header = new List<String>();
            this.text = new List<String>();
            this.sub = new List<String>();
            this.actors = new List<int>();

            List<String> tmp = new List<String>();

            header.Add("Congratulations!");
            text.Add("");
            sub.Add("You have defeated the Necromancers,_and freed the land from their curse!");
            actors.Add(45);

            header.Add("Created by");
            text.Add("");
            sub.Add("Northgate Games");
            actors.Add(53);

            header.Add("Development, Artwork");
            text.Add("");
            sub.Add("Sam Porter");
            actors.Add(18);

            header.Add("Music");
            text.Add("Melody Loops @ 2010-2012");
            sub.Add("Blinking Fish_The Condition_Tea For Two_Just Another Game To You_Sacred Union_The Whole Moose_Give me the chance_Coming Home_On the Road_Inner Peace");
            actors.Add(58);

            header.Add("Music");
            text.Add("Robin Hale @ 2001-2012");
            sub.Add("Waunobe March_Heavy Interlude");
            actors.Add(39);

            header.Add("Thanks for Playing!");
            text.Add("");
            sub.Add("");
            actors.Add(4);

            // Underscores in the bodies become newlines. The rebuilt list replaces sub, so later
            // reads see the converted text.
            foreach (String str in sub)
            {
                tmp.Add(str.Replace("_", "\n"));
            }
            sub = tmp;
            g.PlayMusic(g.musicVictory, true, 0.7f);
        }

        public override void Update()
        {
            // Decremented before the switch, so the tick that reaches zero is acted on at once.
            // The guard keeps timer1 from going negative while waiting.
            if(timer1 > 0)
                this.timer1--;
            switch (state)
            {
                case EStateCredits.Credits:
                    if (timer1 == 0)
                    {
                        // Moves on while another page exists. On the last page timer1 stays at
                        // zero and the phase turns to Wait, leaving that page on screen.
                        if (credit + 1 < header.Count)
                        {
                            credit++;
                            this.timer1 = TIMER_MAX;
                        }
                        else
                            state = EStateCredits.Wait;
                    }
                    break;
                case EStateCredits.Wait:
                    // Cleared on every tick of the wait phase.
                    g.inHardMode = false;
                    if (g.keys.press(Keys.Space) || g.mouse.click() || g.keys.press(Keys.Enter))
                    {
                        state = EStateCredits.Fade;
                        // Fade lasts 120 ticks; the same value scales the overlay in Draw.
                        this.timer1 = 120;
                    }
                    break;
                case EStateCredits.Fade:
                    if (timer1 == 0)
                        g.statePop(5);
                    break;
            }
        }

        public override void Draw()
        {
            Vector2 vec;
            Rectangle rect = new Rectangle(0, 0, g.bufferW, g.bufferH);
            g.spriteBatch.Draw(g.pixel, rect, new Color(25, 25, 25));

            float alpha;
            // Pages stay fully opaque until their last 100 ticks, then alpha falls with the timer;
            // for example, timer1 50 gives 0.5. The last page and the wait phase stay opaque.
            if (timer1 > FADE_MAX || credit == header.Count-1 || state == EStateCredits.Wait)
            {
                alpha = 1.0f;
            }
            else
            {
                alpha = (float)timer1 / FADE_MAX;
            }

            int ypos = 50;
            if (sub[credit].Length > 0)
            {
                // ypos grows with the body's measured height, and half of it lifts the text block,
                // so taller bodies start higher.
                ypos += (int)g.bold.MeasureString(sub[credit]).Y;
            }

            vec = new Vector2(g.bufferW / 2 - 164, g.bufferH / 2 - 32);
            g.spriteBatch.Draw(Actor.getImg(actors[credit]), vec, g.makeColor(Color.White, alpha));

            vec = new Vector2(g.bufferW / 2 - 90, g.bufferH / 2 - ypos/2);
            g.spriteBatch.DrawString(g.fontLarger, header[credit], vec, g.makeColor(Color.Yellow, alpha));
            vec.X += 10;
            vec.Y += 30;
            if (timer1 < 460)
            {
                g.spriteBatch.DrawString(g.bold, text[credit], vec, g.makeColor(Color.White, alpha));
            }
            vec.Y += 20;
            if (timer1 < 420 || ((text[credit].Length == 0) && (timer1 < 460)))
            {
                g.spriteBatch.DrawString(g.font, sub[credit], vec, g.makeColor(Color.White, alpha));
            }

            if (state == EStateCredits.Wait)
            {
                vec = new Vector2(g.bufferW / 2 - 58, g.bufferH - 40);
                g.spriteBatch.DrawString(g.font, "Click Anywhere", vec, Color.White);
                vec.X += 100;
                // Blink cycle of 50 draws, advanced here in Draw: the first image shows for 25
                // draws and the second for 25.
                clickTimer = (clickTimer + 1) % 50;
                if (clickTimer < 25)
                {
                    g.spriteBatch.Draw(g.imgs.lclick1, vec, Color.White);
                }
                else
                {
                    g.spriteBatch.Draw(g.imgs.lclick2, vec, Color.White);
                }
            }

            if (state == EStateCredits.Fade)
            {
                // Overlay opacity rises as timer1 falls: 120 gives 0, 60 gives 0.5 and 0 gives
                // fully opaque.
                DrawFadeOverlay((120 - timer1) / 120.0f, Color.Black);
            }
        }

        private void DrawFadeOverlay(float fade, Color color)
        {
            Rectangle rect = new Rectangle(0, 0, g.render.Width, g.render.Height);
            Color fadecol = g.makeColor(color, fade);
            g.spriteBatch.Draw(g.pixel, rect, fadecol);
        }
    }
}
