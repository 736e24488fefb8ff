using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
    class CMute : Control
    {
        public bool visible;
        public event ClickedHandler Clicked;
        public CMute(int x, int y) { throw new NotImplementedException(); }
    }
}
