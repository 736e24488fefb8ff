using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
    class Encounter
    {
        public int id;
        public int x, y;
        public int state;
        public List<Battle> battles;
        public int unlockable;
        public int maxActors;

        public static Encounter[] createAll() { throw new NotImplementedException(); }
        public static string name(int id) { throw new NotImplementedException(); }
        public void draw(int cx, int cy) { throw new NotImplementedException(); }
    }
}
