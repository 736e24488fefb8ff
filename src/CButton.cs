/*
 * Implements a rectangular button that can be pressed with the mouse or with registered keys. The
 * constructor sizes the box from the label as measured by the shared font. Each frame, Update
 * tests the mouse against the box and then any trigger keys, and a hit goes through RaiseClick to
 * the Clicked subscribers. Draw reads the hover flag that Update wrote, so the hover color
 * reflects the most recent Update.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tactics
{
    class CButton : Control
    {
        private event ClickedHandler clicked;
        /// <summary>
        /// w and h are public so callers can resize the box after construction. Centering in Draw
        /// uses w and h together with textw and texth, so the label stays centered after a resize.
        /// </summary>
        public int x, y, w, h;
        private int textw, texth;
        private bool mouseover;

        public string text;
        public bool enabled;
        public bool visible;
        public List<Keys> triggers;

        public event ClickedHandler Clicked
        {
            add
            {
                this.clicked += value;
            }

            remove
            {
                this.clicked -= value;
            }
        }

        public CButton(int x, int y, string text)
        {
            this.x = x;
            this.y = y;
            textw = (int)g.font.MeasureString(text).X;
            texth = (int)g.font.MeasureString(text).Y;
            // The box is the measured label width plus 16 pixels, 8 on each side. The height is
            // fixed at 16 whatever the font height is.
            w = textw + 16;
            h = 16;
            this.text = text;

            visible = true;
            enabled = true;
        }

        public override void Update()
        {
            if (enabled && visible)
            {
                // All four edges are exclusive. For x = 10 and w = 80, only mouse x values from 11
                // to 89 count as inside.
                mouseover = g.mouse.x > x && g.mouse.x < x + w && g.mouse.y > y && g.mouse.y < y + h;

                // The mouse is checked before the keys, and each branch returns at once, so at
                // most one click is raised per Update even when several trigger keys are pressed
                // together.
                if (mouseover && g.mouse.click())
                {
                    RaiseClick();
                    return;
                }
                if (triggers != null)
                {
                    foreach (Keys key in triggers)
                    {
                        if (g.keys.press(key))
                        {
                            RaiseClick();
                            return;
                        }
                    }
                }
            }
        }

        public void AddKeyHandler(Keys key)
        {
            // The list is created on first use; until then Update skips the key checks.
            if (triggers == null) { triggers = new List<Keys>(); }
            triggers.Add(key);
        }

        public override void Draw()
        {
            if (visible)
            {
                Color fill, txt;
                if (mouseover) { fill = new Color(163, 183, 178); } 
                else { fill = new Color(163, 163, 163); }

                if (enabled) { txt = Color.Black; }
                else { txt = new Color(81, 81, 81); }

                // The whole rectangle is filled with the border color, then a rectangle inset by 1
                // pixel is drawn over it, which leaves a 1-pixel outline.
                g.spriteBatch.Draw(g.pixel, new Rectangle(x, y, w, h), new Color(45, 74, 103));
                g.spriteBatch.Draw(g.pixel, new Rectangle(x+1, y+1, w-2, h-2), fill);
                // For x = 100, w = 80 and textw = 40, the text starts at 100 + 40 - 20 = 120,
                // which centers it.
                g.spriteBatch.DrawString(g.font, text, new Vector2(x + w/2 - textw/2, y + h/2 - texth/2), txt);
            }
        }

        private void RaiseClick()
        {
            // Marking the mouse as handled lets later code in the same frame, such as the map drag
            // in StateWorld, ignore this click.
            g.mouse.handled = true;
            clicked();
        }
    }
}
