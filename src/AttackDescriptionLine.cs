/*
 * Turns one line of description text containing a marker such as "#poison" into text that can be
 * drawn, with the marker replaced by a three-space gap and a matching image from Actor.iconBuffs
 * or Actor.iconStatus drawn over that gap. The constructor does all the parsing once: it tries
 * each marker in a fixed order and records the icon and the pixel offset of the gap, measured with
 * g.font. Every marker found is blanked, but only one icon is kept, so when a line holds several
 * markers the last one checked supplies the icon and offset. Draw and DrawAlignRight then only
 * render the stored results.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Tactics
{
    class AttackDescriptionLine
    {
        /// <summary>
        /// Display text with every marker replaced by spaces.
        /// </summary>
        private string translated;
        /// <summary>
        /// Null when no marker was found, which makes Draw skip the image.
        /// </summary>
        private Texture2D icon;
        /// <summary>
        /// Horizontal pixel distance from the text start to the gap the icon covers.
        /// </summary>
        private int offset;

        private static string attack = "#attack";
        private static string blind = "#blind";
        private static string defense = "#defense";
        private static string heal = "#heal";
        private static string poison = "#poison";
        private static string slow = "#slow";
        private static string speed = "#speed";
        private static string stuck = "#stuck";
        private static string stun = "#stun";
        private static string weak = "#weak";

        /// <summary>
        /// Blank run that reserves room for the icon inside the drawn text.
        /// </summary>
        private static string space = "   ";

        public AttackDescriptionLine(String str)
        {
            int i = str.IndexOf(speed);
            if (i >= 0)
            {
                str = str.Replace(speed, space);
                icon = Actor.iconBuffs[0];
                // i comes from before the replacement, so it points at the first occurrence; the
                // text before it is unchanged, and for "Deal #attack" i is 5 and the offset is the
                // width of "Deal ".
                offset = (int)g.font.MeasureString(str.Substring(0, i)).X;
            }
            i = str.IndexOf(defense);
            if (i >= 0)
            {
                str = str.Replace(defense, space);
                icon = Actor.iconBuffs[1];
                offset = (int)g.font.MeasureString(str.Substring(0, i)).X;
            }
            i = str.IndexOf(heal);
            if (i >= 0)
            {
                str = str.Replace(heal, space);
                icon = Actor.iconBuffs[3];
                offset = (int)g.font.MeasureString(str.Substring(0, i)).X;
            }
            i = str.IndexOf(attack);
            if (i >= 0)
            {
                str = str.Replace(attack, space);
                icon = Actor.iconBuffs[2];
                offset = (int)g.font.MeasureString(str.Substring(0, i)).X;
            }
            i = str.IndexOf(slow);
            if (i >= 0)
            {
                str = str.Replace(slow, space);
                icon = Actor.iconStatus[0];
                offset = (int)g.font.MeasureString(str.Substring(0, i)).X;
            }
            i = str.IndexOf(stun);
            if (i >= 0)
            {
                str = str.Replace(stun, space);
                icon = Actor.iconStatus[1];
                offset = (int)g.font.MeasureString(str.Substring(0, i)).X;
            }
            i = str.IndexOf(weak);
            if (i >= 0)
            {
                str = str.Replace(weak, space);
                icon = Actor.iconStatus[2];
                offset = (int)g.font.MeasureString(str.Substring(0, i)).X;
            }
            i = str.IndexOf(blind);
            if (i >= 0)
            {
                str = str.Replace(blind, space);
                icon = Actor.iconStatus[3];
                offset = (int)g.font.MeasureString(str.Substring(0, i)).X;
            }
            i = str.IndexOf(stuck);
            if (i >= 0)
            {
                str = str.Replace(stuck, space);
                icon = Actor.iconStatus[4];
                offset = (int)g.font.MeasureString(str.Substring(0, i)).X;
            }
            i = str.IndexOf(poison);
            if (i >= 0)
            {
                str = str.Replace(poison, space);
                icon = Actor.iconStatus[5];
                offset = (int)g.font.MeasureString(str.Substring(0, i)).X;
            }
            
            translated = str;
        }
        
        public void Draw(int x, int y)
        {
            Vector2 pos = new Vector2(x, y);
            g.spriteBatch.DrawString(g.font, translated, pos, Color.White);
            if (icon != null)
            {
                // With no marker the offset stays 0, but the icon is not drawn anyway.
                pos.X += offset;
                // manually nudge the icon up
                pos.Y -= 1;
                g.spriteBatch.Draw(icon, pos, Color.White);
            }
        }

        public void DrawAlignRight(int x, int y)
        {
            // Shifts left by the full rendered width, so the text ends at x.
            Draw(x-(int)g.font.MeasureString(translated).X, y);
        }
    }
}
