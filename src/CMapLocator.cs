/*
 * Provides a 16×16 clickable hotspot at a fixed map position. Clicking it raises Clicked, and its
 * icon is drawn only while the mouse hovers over it. Offset shifts the hit test and the drawing by
 * the same amount, so the hotspot follows a dragged view. The static icon must be loaded through
 * init before Draw runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tactics
{
    class CMapLocator : Control
    {
        private event ClickedHandler clicked;
        private static Texture2D icon;
        private int x, y;
        private int offx, offy;
        private bool mouseover;

        public static void init()
        {
            icon = g.LoadImg("UI/minifigh", false);
        }
        
        public CMapLocator(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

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

        public override void Update()
        {
            // The hotspot is the square at (x - offx, y - offy) with exclusive edges. offx and
            // offy stay 0 until Offset is called.
            mouseover = g.mouse.x > x - offx && g.mouse.x < x + 16 - offx && g.mouse.y > y - offy && g.mouse.y < y + 16 - offy;            

            if (mouseover && g.mouse.click())
            {
                clicked();
            }
        }

        public override void Draw()
        {
            if (mouseover)
            {
                g.spriteBatch.Draw(icon, new Vector2(x - offx, y - offy), Color.White);
            }
        }

        public void Offset(int x, int y)
        {
            // The stored values are subtracted from the position, so StateWorld passes its drag
            // offsets negated.
            this.offx = x;
            this.offy = y;
        }
    }
}
