using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
    class Map
    {
        public int w, h;
        public List<int>[,] map;
        public int[,] actorPlacement;
        public bool[,] highlight1, highlight2, highlight3;
        public Actor selectedActor;
        public bool showActorB;
        public int cx = -1, cy = -1;

        public Map(int id)
        {
            throw new NotImplementedException();
        }

        public int height(int x, int y) { throw new NotImplementedException(); }
        public bool walkable(int x, int y) { throw new NotImplementedException(); }
        public bool targetable(int x, int y) { throw new NotImplementedException(); }
        public bool canWalk(int x, int y, Direction dir) { throw new NotImplementedException(); }
        public void setCursor(int x, int y) { throw new NotImplementedException(); }
        public void resetCursor() { throw new NotImplementedException(); }
        public bool moveSelection(ref int x, ref int y, Heading heading, ref bool[,] cells) { throw new NotImplementedException(); }
        public void Draw(float x, float y, float z, GameState gs) { throw new NotImplementedException(); }
    }
}
