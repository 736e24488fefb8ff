/*
 * Turns keyboard polling into per-frame edge tests. Update moves the current snapshot to last and
 * reads a new one, so it must run once per frame before press, release or held are queried. press
 * and release are true only on the frame the key changes.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace Tactics {
    class MKeyboard {
        KeyboardState currentstate;
        KeyboardState laststate;

        public MKeyboard() {
            currentstate = Keyboard.GetState();
            this.laststate = currentstate;
        }

        public void Update() {
            laststate = currentstate;
            currentstate = Keyboard.GetState();
        }

        public bool press(Keys key) {
            return currentstate.IsKeyDown(key) && laststate.IsKeyUp(key);
        }

        public bool release(Keys key) {
            return laststate.IsKeyDown(key) && currentstate.IsKeyUp(key);
        }

        public bool held(Keys key) {
            return currentstate.IsKeyDown(key);
        }
    }
}
