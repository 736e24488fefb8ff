/*
 * Turns polled mouse state into per-frame edge checks. Update must run once per frame: it shifts
 * the current state into the last state, so click, release and scroll compare two consecutive
 * frames. Positions and deltas are divided by g.pixelRatio, and the handled flag is cleared at the
 * start of each frame.
 */
using Microsoft.Xna.Framework.Input;

namespace Tactics
{
    class MMouse
    {
        private MouseState currentstate;
        private MouseState laststate;
        public bool handled;

        public MMouse()
        {
            // Both states start equal, so the first frame cannot report a click, release or
            // scroll.
            currentstate = Mouse.GetState();
            laststate = currentstate;
        }

        public void Update()
        {
            laststate = currentstate;
            currentstate = Mouse.GetState();
            handled = false;
        }

        public bool click()
        {
            // This is true only on the frame the button goes down, so holding it gives one click.
            return currentstate.LeftButton == ButtonState.Pressed && laststate.LeftButton == ButtonState.Released;
        }
        public bool rClick()
        {
            return currentstate.RightButton == ButtonState.Pressed && laststate.RightButton == ButtonState.Released;
        }
        public bool release()
        {
            return laststate.LeftButton == ButtonState.Pressed && currentstate.LeftButton == ButtonState.Released;
        }
        public bool held()
        {
            return currentstate.LeftButton == ButtonState.Pressed;
        }
        public bool rHeld()
        {
            return currentstate.RightButton == ButtonState.Pressed;
        }
        public int scroll()
        {
            // The wheel value is cumulative, so the difference gives only this frame's movement.
            return currentstate.ScrollWheelValue - laststate.ScrollWheelValue;
        }

        /// <summary>
        /// The result is truncated to an int: X of 250 with a ratio of 2 gives 125.
        /// </summary>
        public int x { get {return (int)(currentstate.X / g.pixelRatio); } }
        public int y { get { return (int)(currentstate.Y / g.pixelRatio); } }
        public int dx { get { return (int)((currentstate.X - laststate.X) / g.pixelRatio); } }
        public int dy { get { return (int)((currentstate.Y - laststate.Y) / g.pixelRatio); } }

        public void Move(int x, int y)
        {
        }
    }
}
