using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
    /// <summary>
    /// The title's 16x16 sound toggle. It shows MenuState.mute while g.Mute is set and
    /// MenuState.unmute otherwise; the owner flips g.Mute in Clicked.
    /// </summary>
    class CMute : Control
    {
        public bool visible;
        public event ClickedHandler Clicked;
        private int x, y;
        private bool mouseover;

        public CMute(int x, int y)
        {
            this.x = x;
            this.y = y;
            visible = true;
        }

        public override void Update()
        {
            if (visible)
            {
                mouseover = g.mouse.x > x && g.mouse.x < x + 16 && g.mouse.y > y && g.mouse.y < y + 16;

                if (mouseover && g.mouse.click())
                {
                    g.mouse.handled = true;
                    if (Clicked != null)
                        Clicked();
                }
            }
        }

        public override void Draw()
        {
            if (visible)
            {
                Texture2D icon;
                if (g.Mute) { icon = MenuState.mute; }
                else { icon = MenuState.unmute; }

                // Dimmed until the pointer is over it.
                Color tint;
                if (mouseover) { tint = Color.White; }
                else { tint = new Color(200, 200, 200); }

                g.spriteBatch.Draw(icon, new Vector2(x, y), tint);
            }
        }
    }
}
