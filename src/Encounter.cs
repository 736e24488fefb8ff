using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
    /// <summary>
    /// A place on the world map where a battle is fought. state is -1 while not reached, 0 once
    /// reached, 1 when won and 2 when won in hard mode.
    /// </summary>
    class Encounter
    {
        public int id;
        public int x, y;
        public int state;
        public List<Battle> battles;
        public int unlockable;
        public int maxActors;

        private static string[] names;

        private Encounter(int id)
        {
            this.id = id;
            this.state = -1;
            this.battles = new List<Battle>();
        }

        /// <summary>
        /// Builds the encounters listed in Content/world.txt, indexed by id, each with the battle
        /// of its id. Every id up to the highest gets an entry; one the file doesn't list has no
        /// battle and is never reached. All start unreached: StateWorld plays encounter 1 at once
        /// while it is.
        /// </summary>
        public static Encounter[] createAll()
        {
            List<string[]> lines = World.readData("encounter");
            int count = 0;
            foreach (string[] line in lines)
            {
                count = Math.Max(count, int.Parse(line[1]) + 1);
            }
            Encounter[] all = new Encounter[count];
            names = new string[count];
            for (int i = 0; i < count; i++)
            {
                all[i] = new Encounter(i);
                names[i] = "";
            }
            foreach (string[] line in lines)
            {
                Encounter enc = all[int.Parse(line[1])];
                enc.x = int.Parse(line[2]);
                enc.y = int.Parse(line[3]);
                enc.unlockable = int.Parse(line[4]);
                enc.maxActors = int.Parse(line[5]);
                enc.battles.Add(new Battle(enc.id));
                names[enc.id] = string.Join(" ", line, 6, line.Length - 6);
            }
            return all;
        }

        public static string name(int id)
        {
            return names[id];
        }

        /// <summary>
        /// Draws the marker on its cell, red when reached, green when won and gold when won in
        /// hard mode; nothing while not reached.
        /// </summary>
        public void draw(int cx, int cy)
        {
            if (state < 0)
            {
                return;
            }
            Color fill = Color.Firebrick;
            if (state == 1) { fill = Color.ForestGreen; }
            else if (state == 2) { fill = Color.Gold; }
            g.DrawRectangle(16 * x - cx + 1, 16 * y - cy + 1, 14, 14, fill, Color.Black);
        }
    }
}
