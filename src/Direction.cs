/*
 * Wraps one of the four compass directions, or None, and converts it to and from unit vectors, a
 * 0–3 index, a name and a drawing angle. Screen axes are used, so North is y = -1 and South is y =
 * +1. Equals and GetHashCode look only at the stored direction, so two instances with the same
 * direction compare equal and hash alike.
 */
using System;

namespace Tactics
{
    class Direction
    {
        private enum Dir
        {
            None,
            North,
            South,
            East,
            West
        }

        private Dir dir;

        public Direction()
        {
            dir = Dir.None;
        }

        // Some static constructors for convenience
        static public Direction N() { return new Direction(0, -1); }
        static public Direction S() { return new Direction(0, 1); }
        static public Direction E() { return new Direction(1, 0); }
        static public Direction W() { return new Direction(-1, 0); }

        /// <summary>
        /// The larger axis decides the direction, and ties go to the vertical axis. (3, -1) gives
        /// East, (2, 2) gives South, and (0, 0) gives North because y is not greater than 0.
        /// </summary>
        public Direction(int x, int y)
        {
            if (Math.Abs(x) > Math.Abs(y))
            {
                if (x > 0) { dir = Dir.East; }
                else { dir = Dir.West; }
            }
            else
            {
                if (y > 0) { dir = Dir.South; }
                else { dir = Dir.North; }
            }
        }

        /// <summary>
        /// Indexes run clockwise: 0 North, 1 East, 2 South, 3 West. Any other value gives None.
        /// StateWorld loops 0–3 through this constructor to test all four neighbours.
        /// </summary>
        public Direction(int index)
        {
            switch (index)
            {
                case 0: dir = Dir.North; break;
                case 1: dir = Dir.East; break;
                case 2: dir = Dir.South; break;
                case 3: dir = Dir.West; break;
                default: dir = Dir.None; break;
            }
        }

        public void toCoords(ref int x, ref int y)
        {
            // Both outputs are always written; None yields (0, 0).
            switch (this.dir)
            {
                case Dir.North: x = 0; y = -1; break;
                case Dir.South: x = 0; y = 1; break;
                case Dir.East: x = 1; y = 0; break;
                case Dir.West: x = -1; y = 0; break;
                default:
                    x = 0; y = 0;
                    break;
            }           
        }

        public int Y()
        {
            switch (this.dir)
            {
                case Dir.North: return -1;
                case Dir.South: return 1;
                default: return 0;
            }
        }

        public int X()
        {
            switch (this.dir)
            {
                case Dir.East: return 1;
                case Dir.West: return -1;
                default: return 0;
            }
        }

        public bool isNone()    {
            return (dir == Dir.None);
        }

        public override string ToString() {
            switch (dir)
            {
                case Dir.North: return "North";
                case Dir.South: return "South";
                case Dir.East: return "East";
                case Dir.West: return "West";
                // None gives an empty string.
                default: return "";
            }
        }

        public int toInt()
        {
            // This returns the enum ordinal (None 0, North 1, South 2, East 3, West 4), not the
            // clockwise index the int constructor takes. East gives 3 here, but new Direction(3)
            // is West.
            return (int)dir;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Direction)) { return false; }
            return (((Direction)obj).dir == dir);
        }

        public override int GetHashCode()
        {
            // Hashing the same ordinal that Equals compares keeps the two consistent.
            return (int)dir;
        }


        // For drawing stuff
        public int toDegrees()
        {
            // Angles run clockwise from North. None returns 0, the same as North.
            switch (dir)
            {
                case Dir.North: return 0;
                case Dir.South: return 180;
                case Dir.East: return 90;
                case Dir.West: return 270;
                default: return 0;
            }
        }
}
}
