/*
 * Runs an encounter's battles one after another. Each Update inserts a StateBattle for the current
 * battle index at the front of g.stateStack and then advances the index. Once the index passes the
 * last battle, Update does nothing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tactics
{
    class StateBattleManager : State
    {
        public Encounter enc;
        public int battle;
        private int[] selected;

        public StateBattleManager(Encounter enc,  int[] selected)
        {
            this.enc = enc;
            this.selected = selected;
            this.battle = 0;
        }

        public override void Update()
        {
            // Past the last battle there is nothing left to push.
            if (enc.battles.Count <= battle)
            {
                return;
            }
            // Each entry in the list is one side: the player's selected units first, then the
            // enemies, and in hard mode the hard enemies as a third side. The ai flags line up
            // with these entries, and the player side is false.
            List<int[]> bargs = new List<int[]>();
            bargs.Add(selected);
            bargs.Add(enc.battles[battle].enemies);
            bool[] ai;

            if (g.inHardMode)
            {
                bargs.Add(enc.battles[battle].hardenemies);
                ai = new bool[] { false, true, true };
            }
            else { ai = new bool[] { false, true }; }

            g.stateStack.Insert(0, new StateBattle(bargs, false, ai));
            // The before-battle dialog is tied to the battle just inserted at index 0, before the
            // index moves on.
            StateDialog.DoBeforeBattle(g.currEncounter.id, g.stateStack[0]);
            battle++;
        }
    }
}
