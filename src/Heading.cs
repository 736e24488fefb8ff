/*
 * Represents a grid heading whose x and y are each -1, 0 or 1, where (0, 0) means no direction. A
 * heading can be built from game pad input or snapped from an analog vector. It can be rotated in
 * single steps around the ring of eight neighbours and mapped to an angle. Equality, hashing and
 * Clone all work on the two components, and the hash gives each of the nine values its own number.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Tactics
{
    class Heading : ICloneable
    {
        public int x;
        public int y;

        public Heading(double x, double y)
        {
            this.set(x, y);
        }

        public Heading(GamePadState pad)
        {
            this.set(pad);
        }

        public void set(GamePadState pad)
        {
            // The D-pad takes priority over the stick. Because the checks run in order, Right
            // overrides Left and Down overrides Up when both are held.
            x = 0;
            y = 0;
            if (pad.DPad.Left == ButtonState.Pressed)
            {
                x = -1;
            }
            if (pad.DPad.Right == ButtonState.Pressed)
            {
                x = 1;
            }
            if (pad.DPad.Up == ButtonState.Pressed)
            {
                y = -1;
            }
            if (pad.DPad.Down == ButtonState.Pressed)
            {
                y = 1;
            }
            if (x != 0 || y != 0) { return; }

            double padx, pady;
            padx = pad.ThumbSticks.Left.X;
            pady = pad.ThumbSticks.Left.Y;
            // The stick is ignored unless its squared length is at least 0.6, about 0.77 in
            // length. Beyond that, each axis counts once it passes ±0.1, and stick Y is inverted.
            // For (0.7, 0.5): 0.49 + 0.25 = 0.74, which passes, so x = 1 and y = -1.
            if (padx * padx + pady * pady < 0.6) { return; }
            if (padx > 0.1)
            {
                x = 1;
            }
            else if (padx < -0.1)
            {
                x = -1;
            }
            if (pady > 0.1)
            {
                y = -1;
            }
            else if (pady < -0.1)
            {
                y = 1;
            }
        }

        /// <summary>
        /// The plane is cut by the lines y = ±2x and y = ±x/2. That gives straight sectors about
        /// 53° wide and diagonal sectors about 37° wide, and positive y means up here. Each of the
        /// nine grid values maps back to itself, which Clone relies on. (0, 0) matches no branch
        /// and stays at the center.
        /// </summary>
        public void set(double x, double y)
        {
            // Build a 360 degree directional pad.
            if (y >= 2 * x && y > -2 * x)
            {
                // straight up
                x = 0f;
                y = 1f;
            }
            else if (y <= 2*x && y > x/2)
            {
                // Up-right
                x = 1f;
                y = 1f;
            }
            else if (y <= x / 2 && y > -x/2)
            {
                // straight right
                x = 1f;
                y = 0f;
            }
            else if (y <= - x / 2 && y > -2 * x)
            {
                // down right
                x = 1f;
                y = -1f;
            }
            else if (y <= -2 * x && y < 2 * x)
            {
                // straight down
                x = 0f;
                y = -1f;
            }
            else if (y >= 2 * x && y < x / 2)
            {
                // Down left
                x = -1f;
                y = -1f;
            }
            else if (y >= x / 2 && y < -x / 2)
            {
                x = -1f;
                y = 0f;
            }
            else if (y >= -x / 2 && y < -2 * x)
            {
                x = -1f;
                y = 1f;
            }

            // The parameters now hold the snapped values and are truncated into the fields.
            this.x = (int)x;
            this.y = (int)y;
        }

        public void RotateLeft(int rotations)
        {
            // A negative count rotates the other way; afterwards the count is still at most 0, so
            // the method returns below.
            if (rotations < 0) { RotateRight(-rotations); }
            // Exactly four steps is a half turn, done by negating both components. Other counts
            // walk the ring one cell per recursive call, and (0, 0) matches no branch, so it stays
            // unchanged.
            if (rotations == 4)
            {
                this.x = -this.x;
                this.y = -this.y;
                rotations -= 4;
            }
            if (rotations <= 0) { return; }

            // One step left moves one cell around the ring: (1,0) → (1,1) → (0,1) → (-1,1) →
            // (-1,0) → (-1,-1) → (0,-1) → (1,-1) → (1,0).
            if (this.y > 0 && this.x >= 0)          { this.x--; }
            else if (this.y <= 0 && this.x > 0)     { this.y++; }
            else if (this.y < 0 && this.x <= 0)     { this.x++; }
            else if (this.y >= 0 && this.x < 0)     { this.y--; }
            RotateLeft(rotations - 1);
        }

        public void RotateRight(int rotations)
        {
            if (rotations < 0) {RotateLeft(-rotations); }
            if (rotations == 4)
            {
                this.x = -this.x;
                this.y = -this.y;
                rotations -= 4;
            }
            if (rotations <= 0) { return; }

            // RotateRight walks the same ring in the opposite order, so (1,0) goes next to (1,-1).
            if (this.y < 0 && this.x >= 0) { this.x--; }
            else if (this.y <= 0 && this.x < 0) { this.y++; }
            else if (this.y > 0 && this.x <= 0) { this.x++; }
            else if (this.y >= 0 && this.x > 0) { this.y--; }
            RotateRight(rotations - 1);
        }

        public int toDegrees()
        {
            if (this.x == 1 && this.y == 1)         { return 180; }
            else if (this.x == 1 && this.y == 0)    { return 120; }
            else if (this.x == 1 && this.y == -1)   { return 90; }
            else if (this.x == -1 && this.y == 1)   { return 270; }
            else if (this.x == -1 && this.y == 0)   { return 300; }
            else if (this.x == -1 && this.y == -1)  { return 0; }
            else if (this.x == 0 && this.y == -1)   { return 60; }
            else if (this.x == 0 && this.y == 1)    { return 240; }
            // (0, 0) falls through and returns 0, the same angle as (-1, -1).
            return 0;
        }

        public bool center()
        {
            return (this.x == 0 && this.y == 0);
        }

        public bool isDiagonal()
        {
            return (this.x != 0 && this.y != 0);
        }

        /// <summary>
        /// Equality is by x and y, and GetHashCode matches it.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Heading)) { return false; }
            return (((Heading)obj).x == this.x && ((Heading)obj).y == this.y);
        }

        public object Clone()
        {
            return new Heading(this.x, this.y);
        }

        public override int GetHashCode()
        {
            // With x and y each in -1..1, 3x + y takes the nine distinct values from -4 to 4.
            return x * 3 + y;
        }
    }
}
