/*
 * Runs the screen where the player picks a team for the current encounter. The left list holds
 * every unlocked class id plus a random-pick entry (id 0), and the right list holds the chosen
 * team. Selecting in the left list moves an id right through evSelect, and selecting in the right
 * list moves it back through evDeselect. Both lists report hovers to evHover, whose id the central
 * panel describes. Fight pushes a StateBattleManager built from the team ids, while Back pops this
 * state, so index 0 of g.stateStack is the top state.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Tactics
{
    /**
     *  Allows the player to select which warriors to use for battle,
     *  Also gives info on the currently hovered warrior (or general battle info if none hover)
     */
    class StateBattlePrep : State
    {
        ClassList available;
        ClassList selection;
        CButton btAdvance;
        CButton btReturn;
        ControlArray controls;
        int hoveredActor;

        /**
         *  Constructs a StateBattlePrep object with default data.
         */
        public StateBattlePrep()
        {
            controls = new ControlArray();

            // The pool starts as every unlocked class id with 0 appended; evSelect treats 0 as a
            // request for a random pick.
            List<int> all_classes = new List<int>();
            all_classes.AddRange(g.availableActors);
            all_classes.Add(0);
            int width1;
            int width2;
            int posX1;
            int posX2;
            // The two list columns sit either side of the 160-pixel info panel that Draw centres
            // on bufferW / 2, and HD gives each column more width.
            if (g.HD)
            {
                width1 = 140;
                width2 = 140;
                posX1 = g.bufferW / 2 - 229;
                posX2 = g.bufferW / 2 + 89;
            }
            else
            {
                width1 = 120;
                width2 = 120;
                posX1 = g.bufferW / 2 - 199;
                posX2 = g.bufferW / 2 + 79;
            }
            available = new ClassList(all_classes, posX1, 20, width1, g.bufferH - 64);
            selection = new ClassList(new List<int>(), posX2, 20, width2, g.bufferH - 64);
            // Both lists share one hover handler, but a select event moves an id out of whichever
            // list raised it.
            available.Hover += new ClassHoveredHandler(evHover);
            available.Select += new ClassSelectedHandler(evSelect);
            selection.Hover += new ClassHoveredHandler(evHover);
            selection.Select += new ClassSelectedHandler(evDeselect);
            // Fight starts hidden; Update decides each frame whether to show it.
            btAdvance = new CButton(0, g.bufferH - 34, "Fight!");
            btAdvance.w = width2;
            btAdvance.x = posX2;
            btAdvance.visible = false;
            btAdvance.AddKeyHandler(Keys.Enter);
            btAdvance.Clicked += new ClickedHandler(evFight);
            btReturn = new CButton(0, g.bufferH - 34, "Back");
            btReturn.w = width1;
            btReturn.x = posX1;
            btReturn.AddKeyHandler(Keys.Back);
            btReturn.AddKeyHandler(Keys.Escape);
            btReturn.Clicked += new ClickedHandler(evReturn);
            controls.Add(available);
            controls.Add(selection);
            controls.Add(btAdvance);
            controls.Add(btReturn);
        }

        private void evReturn()
        {
            g.stateStack.RemoveAt(0);
        }

        private void evFight()
        {
            // The team is passed as an id array, and the new state is inserted at index 0 so that
            // it becomes the top of the stack.
            g.stateStack.Insert(0, new StateBattleManager(g.currEncounter, selection.actorIds.ToArray()));
        }

        public override void Update()
        {
            // evSelect stops adding at maxActors, so Fight appears only when the team is exactly
            // full.
            btAdvance.visible = selection.Count() == g.currEncounter.maxActors;

            controls.Update();

            // This runs after controls.Update, so a hover reported this frame is kept only while
            // the mouse is over a list; otherwise the panel falls back to general battle info.
            if (!available.IsMouseOver() && !selection.IsMouseOver())
                hoveredActor = 0;
        }

        private void evDeselect(int id)
        {
            selection.Remove(id);
            available.Add(id);
        }

        private void evSelect(int id)
        {
            // Id 0 is never moved, because it is swapped for a real id below, so a pool of one
            // entry holds only the random entry with nothing to draw from.
            if (available.actorIds.Count == 1)
                return;
            if (id == 0)
            {
                Random rand = new Random();
                // Next(Count - 1) leaves out the last index, the random entry, which ClassList
                // keeps last. For example, with 4 entries it picks index 0, 1 or 2.
                id = available.actorIds[rand.Next(available.actorIds.Count - 1)];
            }
            // When the team is already full, nothing moves and only the halt sound plays.
            if (selection.Count() < g.currEncounter.maxActors)
            {
                available.Remove(id);
                selection.Add(id);
            }
            else
                g.PlaySound(g.halt);
        }

        private void evHover(int id)
        {
            hoveredActor = id;
        }

        public override void Draw()
        {
            // The state underneath is drawn first, and this screen's tint and controls are layered
            // over it.
            g.stateStack[1].Draw();
            Rectangle rec = new Rectangle(0, 0, g.bufferW, g.bufferH);
            if (g.inHardMode)
                g.spriteBatch.Draw(g.pixel, rec, g.makeColor(Color.Maroon, (byte)120));
            else
                g.spriteBatch.Draw(g.pixel, rec, g.makeColor(Color.Wheat, (byte)180));
            controls.Draw();
            int posX = g.bufferW / 2 - 80;
            int posY = 20;
            int panelW = 160;
            int panelH = g.bufferH - 64;
            Color bgcolor = g.players.color(1);
            Color fgcolor = g.makeColor(Color.White, (byte)128);
            rec = new Rectangle(posX, posY, panelW, panelH);
            g.spriteBatch.Draw(g.pixel, rec, bgcolor);
            rec = new Rectangle(posX + 1, posY + 1, panelW - 2, panelH - 2);
            g.spriteBatch.Draw(g.pixel, rec, fgcolor);
            Vector2 pos;
            // Zero means nothing is hovered or the random entry is hovered, so the else branch
            // shows the general battle text.
            if (hoveredActor > 0)
            {
                pos = new Vector2(posX + 4, posY + 4);
                // A temporary Actor is built from the class id only so that its stats, attacks and
                // description can be read.
                Actor selAct = new Actor(hoveredActor, 0, 0, 1);
                g.spriteBatch.DrawString(g.fontLarger, selAct.name(), pos, Color.Black);
                pos = new Vector2(posX + 10, posY + 28);
                g.spriteBatch.DrawString(g.bold, "HP:  " + selAct.maxhp(), pos, Color.Black);
                pos.Y += 12;
                g.spriteBatch.DrawString(g.bold, "MP:  " + selAct.maxmp(), pos, Color.Black);
                pos.Y += 12;
                g.spriteBatch.DrawString(g.bold, "AP:  " + selAct.maxAp(), pos, Color.Black);
                pos = new Vector2(posX + 5, posY + 70);
                g.spriteBatch.Draw(g.imgs.vertButtons, pos, Color.White);
                // Holding the right shoulder button or the right mouse button swaps the four
                // attack names for their MP and AP costs.
                bool showInfo = g.player.held(Buttons.RightShoulder) || g.mouse.rHeld();
                pos.X = pos.X + 15;
                for (int i = 0; i < 4; i++)
                {
                    string nm;
                    if (showInfo)
                        nm = "MP: " + pad(Attack.mpUsed(selAct.getAttack(i)), 2) + "  AP: " + Attack.apUsed(selAct.getAttack(i));
                    else
                        nm = Attack.name(selAct.getAttack(i));
                    g.spriteBatch.DrawString(g.font, nm, pos, Color.Black);
                    pos.Y += 14;
                }
                pos = new Vector2(posX + 6, posY + 128);
                g.spriteBatch.DrawString(g.font, selAct.desc(), pos, Color.Black);
            }
            else
            {
                pos = new Vector2(posX + 4, posY + 4);
                g.spriteBatch.DrawString(g.fontLarger, "Battle Prep", pos, Color.Black);
                pos = new Vector2(posX + 10, posY + 28);
                g.spriteBatch.DrawString(g.font, "Select warriors to\nfight this battle!", pos, Color.Black);
                // The new-enemy preview appears only while the encounter's state is below 1, a
                // state that victory raises to 1 or 2.
                if (g.currEncounter.state < 1)
                {
                    pos.Y += 52;
                    g.spriteBatch.DrawString(g.bold, "New Enemy:", pos, Color.Black);
                    pos.Y += 14;
                    // Only the 32x31 region at (16, 4) of the unlockable's sprite is drawn, as an
                    // icon.
                    g.spriteBatch.Draw(Actor.getImg(g.currEncounter.unlockable), pos, new Rectangle(16, 4, 32, 31), Color.White);
                    g.spriteBatch.DrawString(g.font, Actor.name(g.currEncounter.unlockable), new Vector2(pos.X + 36, pos.Y + 10), Color.Black);
                    g.spriteBatch.DrawString(g.font, Actor.desc(g.currEncounter.unlockable), new Vector2(pos.X - 4, pos.Y + 34), Color.Black);
                }
            }
            g.spriteBatch.DrawString(g.font, "Remaining: " + (g.currEncounter.maxActors - selection.Count()), new Vector2(posX + 2, posY + panelH - 16), Color.Black);
        }

        /// <summary>
        /// Left-pads with zeros to the given length, so pad(5, 2) gives "05" and keeps the AP
        /// column aligned; longer numbers come back unchanged.
        /// </summary>
        private string pad(int num, int pad)
        {
            string result = "" + num;
            while (result.Length < pad)
                result = "0" + result;
            return result;
        }
    }
}
