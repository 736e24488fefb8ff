/*
 * Describes the fixed setup of one numbered battle: the constructor takes an id, and a switch
 * fills two integer arrays and a Map for it. Each listed id builds its Map from that same id. Any
 * id without a case falls to the default branch, which gives an empty enemies array and Map(100).
 * The arrays are public fields, and within this file only the constructor writes them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Tactics
{
    class Battle
    {
        /// <summary>
        /// One entry per listed value, in the order written. Values may repeat, as in case 5, which
        /// lists 1 three times, so the array length counts entries rather than distinct values.
        /// </summary>
        public int[] enemies;
        /// <summary>
        /// Second list filled by the same switch. Several cases set it to an empty array, so those
        /// battles give it a length of zero.
        /// </summary>
        public int[] hardenemies;
        /// <summary>
        /// Built from the battle id for listed cases, or from the fixed id 100 in the default
        /// branch.
        /// </summary>
        public Map map;
        /// <summary>
        /// Kept as passed, even when the switch falls to its default and the map comes from 100
        /// instead.
        /// </summary>
        public int id;

        public Battle(int id)
        {
            this.id = id;
            // Case labels skip many numbers, such as 7, 10 and 15, and any id not listed,
            // including zero or a negative id, takes the default branch. Labels need not be in
            // numeric order, as case 41 after 44 shows, since a switch matches by value.
            switch (id)
            {
                case 1:
                    enemies = new int[] { 70 };
                    hardenemies = new int[] { 7, 7 };
                    map = new Map(id);
                    break;
                case 2:
                    enemies = new int[] { 3 };
                    hardenemies = new int[] { 3 };
                    map = new Map(id);
                    break;
                case 3:
                    enemies = new int[] { 46, 46 };
                    hardenemies = new int[] { 32 };
                    map = new Map(id);
                    break;
                case 4:
                    enemies = new int[] { 12, 57 };
                    hardenemies = new int[] { 12 };
                    map = new Map(id);
                    break;
                case 5:
                    enemies = new int[] { 1, 1, 1 };
                    hardenemies = new int[] { 1 };
                    map = new Map(id);
                    break;
                case 6:
                    enemies = new int[] { 34, 54, 34, 14 };
                    hardenemies = new int[] { 14 };
                    map = new Map(id);
                    break;
                case 8:
                    enemies = new int[] { 1, 1, 1, 43 };
                    // An empty initializer gives a zero-length array, so a loop over it runs no
                    // times.
                    hardenemies = new int[] {};
                    map = new Map(id);
                    break;
                case 9:
                    enemies = new int[] { 46, 32, 57 };
                    hardenemies = new int[] { 14 };
                    map = new Map(id);
                    break;
                case 11:
                    enemies = new int[] { 38, 46, 32, 58 };
                    hardenemies = new int[] { 38 };
                    map = new Map(id);
                    break;
                case 12:
                    enemies = new int[] { 56, 32, 46, 56 };
                    hardenemies = new int[] { };
                    map = new Map(id);
                    break;
                case 13:
                    enemies = new int[] { 2, 2, 2, 2 };
                    hardenemies = new int[] { };
                    map = new Map(id);
                    break;
                case 14:
                    enemies = new int[] { 2, 2, 5, 5 };
                    hardenemies = new int[] { };
                    map = new Map(id);
                    break;
                case 17:
                    enemies = new int[] { 8, 8, 8, 46 };
                    hardenemies = new int[] { 8 };
                    map = new Map(id);
                    break;
                case 19:
                    enemies = new int[] { 14, 14, 3, 14 };
                    hardenemies = new int[] { 3 };
                    map = new Map(id);
                    break;
                case 20:
                    enemies = new int[] { 35, 35, 14, 46 };
                    hardenemies = new int[] { 46 };
                    map = new Map(id);
                    break;
                case 23:
                    enemies = new int[] { 34, 34, 54, 54, 54 };
                    hardenemies = new int[] { };
                    map = new Map(id);
                    break;
                case 28:
                    enemies = new int[] { 40, 10, 54, 7 };
                    hardenemies = new int[] { };
                    map = new Map(id);
                    break;
                case 31:
                    enemies = new int[] { 36, 36, 36, 36 };
                    hardenemies = new int[] { };
                    map = new Map(id);
                    break;
                case 33:
                    enemies = new int[] { 48, 48, 48, 48 };
                    hardenemies = new int[] { };
                    map = new Map(id);
                    break;
                case 34:
                    enemies = new int[] { 44, 44, 44, 44 };
                    hardenemies = new int[] { };
                    map = new Map(id);
                    break;
                case 39:
                    enemies = new int[] { 6, 6, 6, 6 };
                    hardenemies = new int[] { };
                    map = new Map(id);
                    break;
                case 40:
                    enemies = new int[] { 20, 20, 20 };
                    hardenemies = new int[] { 6 };
                    map = new Map(id);
                    break;
                case 43:
                    enemies = new int[] { 59, 34, 34, 6, 6 };
                    hardenemies = new int[] { };
                    map = new Map(id);
                    break;
                case 44:
                    enemies = new int[] { 10, 10, 57, 57 };
                    hardenemies = new int[] { 58 };
                    map = new Map(id);
                    break;
                case 41:
                    // Eighteen entries: four of 45 and fourteen of 74, with one 45 placed between
                    // two runs of 74. Order within the array is kept exactly as written.
                    enemies = new int[] { 45, 45, 45, 74, 74, 74, 74, 74, 74, 74, 74, 74, 45, 74, 74, 74, 74, 74 };
                    hardenemies = new int[] { };
                    map = new Map(id);
                    break;
                case 55:
                    enemies = new int[] { 22, 22, 22, 34 };
                    hardenemies = new int[] { 34 };
                    map = new Map(id);
                    break;
                case 56:
                    enemies = new int[] { 55, 1, 46, 32 };
                    hardenemies = new int[] { };
                    map = new Map(id);
                    break;
                // Reached for every unlisted id; enemies is empty and the map uses the fixed id
                // 100, while this.id still holds the id passed in.
                default:
                    enemies = new int[] { };
                    map = new Map(100);
                    break;
            }
        }
    }
}
