using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
    class World
    {
        public static Texture2D background;
        public static Texture2D minifig;
        public int[,] world;

        public World() { throw new NotImplementedException(); }
        public void draw(int cx, int cy) { throw new NotImplementedException(); }
        public int leadsTo(int x, int y, Direction dir, bool hidden) { throw new NotImplementedException(); }
        public int leadsTo(Encounter enc, Direction dir, bool hidden) { throw new NotImplementedException(); }
        public Direction dirTo(int x, int y, int encounterId) { throw new NotImplementedException(); }
        public int unrevealedPaths(Encounter enc) { throw new NotImplementedException(); }
        public Direction unrevealedPathDir(Encounter enc) { throw new NotImplementedException(); }
        public bool setNextPathStep(Encounter enc) { throw new NotImplementedException(); }
    }
}
