/*
 * Shows five pages of game help, with Prev and Next buttons that move a 1-based page counter and
 * an Exit button that leaves through g.statePop. Update hides Prev on the first page and Next on
 * the last page before the controls process input. Draw fills the screen, draws an orange-bordered
 * panel sized for HD or standard resolution, and then runs one of two page switches; the two
 * switches hold the same text but differ in margins, line breaks and vertical spacing. In every
 * string handed to the drawing helpers, an underscore marks a line break.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Tactics
{
    class StateHelp : State
    {
        /// <summary>
        /// The current page, starting at 1; it is only ever moved by one step at a time through
        /// evNext and evPrev.
        /// </summary>
        private int page;
        private int pagemax;
        private ControlArray controls;
        private CButton btPrev;
        private CButton btNext;
        private CButton btExit;
        /// <summary>
        /// Advances by one on every Draw and wraps to stay within 0 to 63.
        /// </summary>
        private int flicker;

        public StateHelp()
        {
            page = 1;
            // Every page switch in Draw covers cases 1 to 5.
            pagemax = 5;

            controls = new ControlArray();
            // The three 100-pixel buttons sit along the bottom edge, centred as Prev, Exit, Next.
            btPrev = new CButton(g.bufferW / 2 - 200, g.bufferH - 30, "Prev");
            btPrev.w = 100;
            btPrev.AddKeyHandler(Keys.Left);
            btPrev.Clicked += new ClickedHandler(evPrev);
            btExit = new CButton(g.bufferW / 2 - 50, g.bufferH - 30, "Exit");
            btExit.w = 100;
            // Exit answers to three keys, Escape, Back and Enter, so any of them closes help.
            btExit.AddKeyHandler(Keys.Escape);
            btExit.AddKeyHandler(Keys.Back);
            btExit.AddKeyHandler(Keys.Enter);
            btExit.Clicked += new ClickedHandler(evExit);
            btNext = new CButton(g.bufferW / 2 + 100, g.bufferH - 30, "Next");
            btNext.w = 100;
            btNext.AddKeyHandler(Keys.Right);
            btNext.Clicked += new ClickedHandler(evNext);
            controls.Add(btPrev);
            controls.Add(btExit);
            controls.Add(btNext);
            flicker = 0;
        }
        
        private void evNext()
        {
            page++;
        }
        
        private void evExit()
        {
            g.statePop(1);
        }
        
        private void evPrev()
        {
            page--;
        }

        public override void Update()
        {
            // Visibility is recomputed every frame, so a page change made by a click shows up in
            // the buttons on the next frame.
            btPrev.visible = page > 1;
            btNext.visible = page < pagemax;

            controls.Update();
        }

        public override void Draw()
        {
            // Unlike the overlay screens, help paints an opaque background and does not draw the
            // state beneath it.
            g.spriteBatch.Draw(g.pixel, new Rectangle(0, 0, g.bufferW, g.bufferH), Color.DimGray);
            int posx = g.bufferW / 2;
            int posy = g.bufferH / 2;
            int width;
            int posT;
            int height;
            // HD uses a 400x255 panel with its top at y 52, while standard resolution uses 340x210
            // with its top at y 46.
            if (g.HD)
            {
                width = 400;
                height = 255;
                posT = 52;
            }
            else
            {
                width = 340;
                height = 210;
                posT = 46;
            }
            // Centres the panel horizontally; with bufferW 640 and width 340, posL is 320 - 170 =
            // 150.
            int posL = posx - width / 2;
            flicker = (flicker + 1) % 64;
            // The steel-blue rectangle is inset by 2 pixels on every side of the orange one, which
            // leaves a 2-pixel orange border.
            g.spriteBatch.Draw(g.pixel, new Rectangle(posL, posT, width, height), Color.Orange);
            g.spriteBatch.Draw(g.pixel, new Rectangle(posL + 2, posT + 2, width - 4, height - 4), Color.SteelBlue);
            // Both switches list the same topics, but the HD text uses a 20-pixel left margin and
            // the standard text uses a 10-pixel margin with earlier line breaks to fit the
            // narrower panel.
            if (g.HD)
                switch (page)
                {
                    case 1:
                        drawHeader("Characters", posL, posT);
                        // drawstring turns the underscore into a newline, so this draws as two
                        // lines.
                        drawstring("In addition to four unique attacks, each warrior can_select one of the following actions:", posL + 20, posT + 20);
                        drawindented("Move", "Move the selected character around the map.", posL + 20, posT + 52);
                        drawindented("Defend", "Give the selected character a defense buff until_the next turn.", posL + 20, posT + 102);
                        drawindented("Meditate", "Turn all remaining AP into extra MP.", posL + 20, posT + 157);
                        break;
                    case 2:
                        drawHeader("Stats", posL, posT);
                        drawindented("HP", "The amount of health a character has._When it reaches 0, the character is defeated.", posL + 20, posT + 20);
                        drawindented("AP", "Every action requires some number of action points._All action points are restored each turn.", posL + 20, posT + 80);
                        drawindented("MP", "Every attack costs some amount of mana points._Some MP are restored each turn.", posL + 20, posT + 135);
                        break;
                    case 3:
                        drawHeader("General Tips", posL, posT);
                        drawstring("Characters can only have 1 buff and 1 condition_at a time.", posL + 20, posT + 20);
                        drawstring("Buffs and conditions do not stack, they last for a_set number of turns.", posL + 20, posT + 60);
                        drawstring("Applying a new buff or condition overwrites_the original.", posL + 20, posT + 100);
                        // The run of spaces leaves a gap on the second line where the RB image is
                        // drawn just below.
                        drawstring("You can see all buffs and conditions by holding_    in battle.", posL + 20, posT + 140);
                        // The image position is tuned by hand to land in the gap left by the
                        // spaces in the string above.
                        g.spriteBatch.Draw(g.imgs.RB, new Vector2(posL + 22, posT + 153), Color.White);
                        drawstring("Hold     in battle to scroll around the map.", posL + 20, posT + 180);
                        g.spriteBatch.Draw(g.imgs.RB, new Vector2(posL + 54, posT + 180), Color.White);
                        break;
                    case 4:
                        drawHeader("Buffs", posL, posT);
                        // The icon index is separate from the display order, so entries can be
                        // listed in any order.
                        drawStatus(Actor.iconBuffs[1], "Guarded", "Attacks hit character for less damage.", posL + 20, posT + 20);
                        drawStatus(Actor.iconBuffs[2], "Pumped", "Character attacks for more damage.", posL + 20, posT + 53);
                        drawStatus(Actor.iconBuffs[0], "Hastened", "Character has additional AP.", posL + 20, posT + 86);
                        // In drawStatus, the text after the underscore starts on the next line at
                        // the name's x, and the leading spaces indent it.
                        drawStatus(Actor.iconBuffs[3], "Healing", "Character restores additional HP and_    MP each turn.", posL + 20, posT + 119);
                        break;
                    case 5:
                        drawHeader("Conditions", posL, posT);
                        drawStatus(Actor.iconStatus[4], "Stuck", "Character cannot move.", posL + 20, posT + 20);
                        drawStatus(Actor.iconStatus[1], "Stunned", "Character has chance of losing next turn.", posL + 20, posT + 53);
                        // The two-line entry for Blinded pushes the next row 43 pixels down
                        // instead of the usual 33.
                        drawStatus(Actor.iconStatus[3], "Blinded", "Character has chance of missing_    all attacks.", posL + 20, posT + 86);
                        drawStatus(Actor.iconStatus[0], "Slowed", "Characters has less AP.", posL + 20, posT + 129);
                        drawStatus(Actor.iconStatus[2], "Weakened", "Character does less damage.", posL + 20, posT + 162);
                        drawStatus(Actor.iconStatus[5], "Poison", "Character slowly loses health,_    condition does not go away normally.", posL + 20, posT + 195);
                        break;
                }
            else
                switch (page)
                {
                    // The standard-resolution switch mirrors the HD one above, with smaller
                    // margins and offsets.
                    case 1:
                        drawHeader("Characters", posL, posT);
                        drawstring("In addition to four unique attacks, each warrior_can select one of the following actions:", posL + 10, posT + 20);
                        drawindented("Move", "Move the selected character around the map.", posL + 10, posT + 54);
                        // The underscore sits in a different place than in the HD text so that the
                        // line fits the 340-pixel panel.
                        drawindented("Defend", "Give the selected character a defense buff_until the next turn.", posL + 10, posT + 94);
                        drawindented("Meditate", "Turn all remaining AP into extra MP.", posL + 10, posT + 149);
                        break;
                    case 2:
                        drawHeader("Stats", posL, posT);
                        // Page 2 starts 10 pixels below the panel top here, instead of 20 as in
                        // HD.
                        drawindented("HP", "The amount of health a character has._When it reaches 0, the character is defeated.", posL + 10, posT + 10);
                        drawindented("AP", "Every action requires some action points._All action points are restored each turn.", posL + 10, posT + 65);
                        drawindented("MP", "Every attack costs some amount of mana points._Some MP are restored each turn.", posL + 10, posT + 120);
                        break;
                    case 3:
                        drawHeader("General Tips", posL, posT);
                        drawstring("Characters can only have 1 buff and 1 condition_at a time.", posL + 10, posT + 10);
                        drawstring("Buffs and conditions do not stack, they_last for a set number of turns.", posL + 10, posT + 50);
                        drawstring("Applying a new buff or condition overwrites_the original.", posL + 10, posT + 90);
                        drawstring("You can see all buffs and conditions by holding_    in battle.", posL + 10, posT + 130);
                        // As in HD, the RB image is placed over the blank spaces in the string
                        // drawn just before it.
                        g.spriteBatch.Draw(g.imgs.RB, new Vector2(posL + 12, posT + 144), Color.White);
                        drawstring("Hold     in battle to scroll around the map.", posL + 10, posT + 170);
                        g.spriteBatch.Draw(g.imgs.RB, new Vector2(posL + 44, posT + 170), Color.White);
                        break;
                    case 4:
                        drawHeader("Buffs", posL, posT);
                        // Descriptions that would overflow the narrower panel are split with an
                        // underscore and indented by three spaces.
                        drawStatus(Actor.iconBuffs[1], "Guarded", "Attacks hit character for_   less damage.", posL + 10, posT + 10);
                        drawStatus(Actor.iconBuffs[2], "Pumped", "Character attacks for more damage.", posL + 10, posT + 43);
                        drawStatus(Actor.iconBuffs[0], "Hastened", "Character has additional AP.", posL + 10, posT + 76);
                        drawStatus(Actor.iconBuffs[3], "Healing", "Character restores additional HP_   and MP each turn.", posL + 10, posT + 109);
                        break;
                    case 5:
                        drawHeader("Conditions", posL, posT);
                        drawStatus(Actor.iconStatus[4], "Stuck", "Character cannot move.", posL + 10, posT + 10);
                        drawStatus(Actor.iconStatus[1], "Stunned", "Character has chance of losing_   next turn.", posL + 10, posT + 43);
                        drawStatus(Actor.iconStatus[3], "Blinded", "Character has chance of missing_   all attacks.", posL + 10, posT + 76);
                        drawStatus(Actor.iconStatus[0], "Slowed", "Characters has less AP.", posL + 10, posT + 109);
                        drawStatus(Actor.iconStatus[2], "Weakened", "Character does less damage.", posL + 10, posT + 142);
                        drawStatus(Actor.iconStatus[5], "Poison", "Character slowly loses health,_   condition does not go away normally.", posL + 10, posT + 175);
                        break;
                }
            // The buttons are drawn last so that they sit on top of the panel.
            controls.Draw();
        }

        /// <summary>
        /// Draws white body text in the regular font, turning each underscore into a newline.
        /// </summary>
        private void drawstring(string str, int x, int y)
        {
            g.spriteBatch.DrawString(g.font, str.Replace("_", "\n"), new Vector2(x, y), Color.White);
        }

        /// <summary>
        /// Same as drawstring, but yellow, for entry titles.
        /// </summary>
        private void drawtitle(string str, int x, int y)
        {
            g.spriteBatch.DrawString(g.font, str.Replace("_", "\n"), new Vector2(x, y), Color.Yellow);
        }

        /// <summary>
        /// Draws in the larger font 6 pixels right of and 20 pixels above the point, so a header
        /// passed posT sits just above the panel's top edge.
        /// </summary>
        private void drawHeader(string str, int x, int y)
        {
            g.spriteBatch.DrawString(g.fontLarger, str.Replace("_", "\n"), new Vector2(x + 6, y - 20), Color.Yellow);
        }

        /// <summary>
        /// Draws the icon, then the yellow name followed by ": " 20 pixels to its right, then the
        /// description right after the measured width of that name.
        /// </summary>
        private void drawStatus(Texture2D icon, string name, string text, int x, int y)
        {
            g.spriteBatch.Draw(icon, new Vector2(x, y), Color.White);
            name = name + ": ";
            drawtitle(name, x + 20, y);
            // Only the first two underscore-separated parts are drawn; any further parts are
            // ignored.
            string[] parts = text.Split("_".ToCharArray());
            drawstring(parts[0], x + 20 + (int)g.font.MeasureString(name).X, y + 1);
            if (parts.Length > 1)
                drawstring("\n" + parts[1], x + 20, y + 1);
        }

        /// <summary>
        /// Prefixes len spaces to the string; when len is zero or negative, the string comes back
        /// unchanged.
        /// </summary>
        private string prepad(string str, int len)
        {
            string pad = "";
            for (int i = 0; i < len; i++)
                pad += " ";
            return pad + str;
        }

        /// <summary>
        /// The title goes at the given point, and the body is indented 12 pixels and placed 16
        /// pixels lower.
        /// </summary>
        private void drawindented(string title, string text, int x, int y)
        {
            drawtitle(title, x, y);
            drawstring(text, x + 12, y + 16);
        }
    }
}
