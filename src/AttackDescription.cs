/*
 * Splits an attack description on underscores into separate text lines and draws them as a stack
 * 18 pixels apart, either left-aligned at x or with each line individually right-aligned to x;
 * height() reports the stack's total height for layout.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Tactics
{
    class AttackDescription
    {
        private List<AttackDescriptionLine> lines;

        public AttackDescription(String str)
        {
            // An input without underscores, even an empty string, still yields one line.
            String[] splitDesc = str.Split('_');
            lines = new List<AttackDescriptionLine>();

            foreach (String line in splitDesc)
            {
                lines.Add(new AttackDescriptionLine(line));
            }
        }

        public void Draw(int x, int y)
        {
            int i = 0;
            foreach (AttackDescriptionLine line in lines)
            {
                // Row i is drawn at y + 18 * i.
                line.Draw(x, y + (lheight * i++));
            }
        }

        public void DrawAlignRight(int x, int y)
        {
            int i = 0;
            foreach (AttackDescriptionLine line in lines)
            {
                // Each line is measured on its own, so lines of different widths all end at x.
                line.DrawAlignRight(x, y + (lheight * i++));
            }
        }

        public int height()
        {
            return lheight * lines.Count;
        }

        private static int lheight = 18;
    }
}
