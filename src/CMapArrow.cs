/*
 * Draws a clickable arrow that points in one Direction and raises Clicked with that direction when
 * it is left-clicked. Update hit-tests the mouse against a box centred on (x, y) minus the offset,
 * steps a looping animation counter and checks for a click. Draw shows one of two rotated frames
 * based on that counter and adds a highlight while the mouse is over the box. The textures are
 * static and shared, so init must run before any arrow is drawn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
    class CMapArrow : Control
    {
        private const int TIMERMAX = 30;

        public event ArrowClickedHandler Clicked;

        private static Texture2D arrow1;
        private static Texture2D arrow2;
        private static Texture2D highlight;

        private int x;
        private int y;
        private int w;
        private int h;
        private int offx;
        private int offy;
        private int rot;
        private Direction dir;
        private int animtimer;
        private bool mouseover;

        public static void init()
        {
            arrow1      = g.LoadImg("UI/map arrow 1", false);
            arrow2      = g.LoadImg("UI/map arrow 2", false);
            highlight   = g.LoadImg("UI/map arrow highlight", false);
        }

        public CMapArrow(int x, int y, Direction dir)
        {
            this.x  = x;
            this.y  = y;
            // The box is 16 pixels plus 16 per unit of the direction's component on that axis, so
            // with X() of 1 and Y() of 0 the box is 32 wide and 16 high.
            w       = 16 + Math.Abs(dir.X()) * 16;
            h       = 16 + Math.Abs(dir.Y()) * 16;
            rot     = dir.toDegrees();
            this.dir = dir;
        }

        public override void Update()
        {
            // The box is centred on the drawn position, and the strict comparisons leave out its
            // edges: with x 100, offx 0 and w 32, xx is 84 and only mouse x from 85 to 115 counts.
            int xx  = x - offx - w / 2;
            int yy  = y - offy - h / 2;
            mouseover = g.mouse.x > xx && g.mouse.x < xx + w && g.mouse.y > yy && g.mouse.y < yy + h;
            // The counter cycles 0 to 29, and Draw shows arrow1 for 0 to 14 and arrow2 for 15 to
            // 29.
            animtimer = (animtimer + 1) % TIMERMAX;
            if (mouseover && g.mouse.click())
            {
                Clicked(dir);
            }
        }

        public override void Draw()
        {
            Vector2 p = new Vector2(x - offx, y - offy);
            // Both frames and the highlight turn by rot degrees, converted to radians, around
            // texture point (8, 16), which is placed at p.
            Vector2 orig = new Vector2(8, 16);
            if (animtimer < TIMERMAX / 2)
                g.spriteBatch.Draw(arrow1, p, null, Color.White, (float)(Math.PI * rot) / 180f, orig, 1.0f, SpriteEffects.None, 0);
            else
                g.spriteBatch.Draw(arrow2, p, null, Color.White, (float)(Math.PI * rot) / 180f, orig, 1.0f, SpriteEffects.None, 0);
            // The highlight is drawn last with the same transform, so it sits on top of the
            // current frame.
            if(mouseover)
                g.spriteBatch.Draw(highlight, p, null, Color.White, (float)(Math.PI * rot) / 180f, orig, 1.0f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// The offset is subtracted in both Update and Draw, so the hit box moves with the drawn
        /// arrow.
        /// </summary>
        public void Offset(int x, int y)
        {
            this.offx = x;
            this.offy = y;
        }
    }
}
