using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
    /// <summary>
    /// The world map: a grid of 16-pixel cells over the background, holding the paths between the
    /// encounters. A cell is 0 for nothing, 1 for a hidden path, 2 for a shown path and -id where
    /// encounter id stands. The paths come from Content/world.txt.
    /// </summary>
    class World
    {
        public static Texture2D background;
        public static Texture2D minifig;
        public int[,] world;

        /// <summary>
        /// A path from one encounter to another. cells runs from the cell next to "from" to the
        /// cell next to "to"; the first "shown" of them are revealed.
        /// </summary>
        private class Path
        {
            public Encounter from, to;
            public List<Point> cells = new List<Point>();
            public int shown;
        }

        private List<Path> paths;

        /// <summary>
        /// Lays the paths of world.txt on the grid, all hidden. g.encounters must be built first.
        /// </summary>
        public World()
        {
            world = new int[background.Width / 16, background.Height / 16];
            paths = new List<Path>();
            foreach (string[] line in readData("path"))
            {
                Path p = new Path();
                p.from = g.encounters[int.Parse(line[1])];
                p.to = g.encounters[int.Parse(line[2])];
                int x = p.from.x, y = p.from.y;
                for (int i = 3; i < line.Length; i++)
                {
                    Direction d = new Direction("NESW".IndexOf(line[i][0]));
                    for (int n = int.Parse(line[i].Substring(1)); n > 0; n--)
                    {
                        x += d.X();
                        y += d.Y();
                        p.cells.Add(new Point(x, y));
                    }
                }
                // The last turn ends on the "to" encounter, which is no path cell.
                p.cells.RemoveAt(p.cells.Count - 1);
                foreach (Point c in p.cells)
                {
                    world[c.X, c.Y] = 1;
                }
                world[p.from.x, p.from.y] = -p.from.id;
                world[p.to.x, p.to.y] = -p.to.id;
                paths.Add(p);
            }
        }

        /// <summary>
        /// The lines of Content/world.txt that start with kind, split into words.
        /// </summary>
        public static List<string[]> readData(string kind)
        {
            List<string[]> lines = new List<string[]>();
            using (StreamReader r = new StreamReader(TitleContainer.OpenStream("Content/world.txt")))
            {
                string line;
                while ((line = r.ReadLine()) != null)
                {
                    string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length > 0 && words[0] == kind)
                    {
                        lines.Add(words);
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// Draws the background and the shown paths; cx, cy is the top-left of the view in map
        /// pixels.
        /// </summary>
        public void draw(int cx, int cy)
        {
            g.spriteBatch.Draw(background, new Vector2(-cx, -cy), Color.White);
            for (int i = 0; i < world.GetLength(0); i++)
            {
                for (int j = 0; j < world.GetLength(1); j++)
                {
                    if (world[i, j] > 1)
                    {
                        g.spriteBatch.Draw(g.pixel, new Rectangle(16 * i - cx + 5, 16 * j - cy + 5, 6, 6), Color.SaddleBrown);
                    }
                }
            }
        }

        /// <summary>
        /// The encounter at the end of the path whose first cell is (x, y), entered in direction
        /// dir from the encounter before it. With hidden set any such path counts; otherwise only
        /// a shown path to a reached encounter does. 0 where no path leads.
        /// </summary>
        public int leadsTo(int x, int y, Direction dir, bool hidden)
        {
            Point start = new Point(x - dir.X(), y - dir.Y());
            Point first = new Point(x, y);
            foreach (Path p in paths)
            {
                Encounter there = null;
                if (start == new Point(p.from.x, p.from.y) && first == p.cells[0])
                {
                    there = p.to;
                }
                else if (start == new Point(p.to.x, p.to.y) && first == p.cells[p.cells.Count - 1])
                {
                    there = p.from;
                }
                if (there != null && (hidden || (p.shown == p.cells.Count && there.state >= 0)))
                {
                    return there.id;
                }
            }
            return 0;
        }

        public int leadsTo(Encounter enc, Direction dir, bool hidden)
        {
            return leadsTo(enc.x + dir.X(), enc.y + dir.Y(), dir, hidden);
        }

        /// <summary>
        /// The next step from (x, y), on a path or on the encounter at its end, toward encounter
        /// encounterId along that path; no direction when (x, y) is on no path to it.
        /// </summary>
        public Direction dirTo(int x, int y, int encounterId)
        {
            foreach (Path p in paths)
            {
                List<Point> route = new List<Point>();
                route.Add(new Point(p.from.x, p.from.y));
                route.AddRange(p.cells);
                route.Add(new Point(p.to.x, p.to.y));
                if (p.from.id == encounterId)
                {
                    route.Reverse();
                }
                else if (p.to.id != encounterId)
                {
                    continue;
                }
                int i = route.IndexOf(new Point(x, y));
                if (i >= 0 && i < route.Count - 1)
                {
                    return new Direction(route[i + 1].X - x, route[i + 1].Y - y);
                }
            }
            return new Direction();
        }

        /// <summary>
        /// The number of paths leaving enc that are not fully shown yet.
        /// </summary>
        public int unrevealedPaths(Encounter enc)
        {
            int count = 0;
            foreach (Path p in paths)
            {
                if (p.from == enc && p.shown < p.cells.Count)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// The direction from enc in which its first path not fully shown leaves.
        /// </summary>
        public Direction unrevealedPathDir(Encounter enc)
        {
            foreach (Path p in paths)
            {
                if (p.from == enc && p.shown < p.cells.Count)
                {
                    return new Direction(p.cells[0].X - enc.x, p.cells[0].Y - enc.y);
                }
            }
            return new Direction();
        }

        /// <summary>
        /// Shows the next hidden cell of the paths leaving enc, one path after the other. The
        /// encounter at the end of a path becomes reached when its last cell is shown. False when
        /// nothing is left to show.
        /// </summary>
        public bool setNextPathStep(Encounter enc)
        {
            foreach (Path p in paths)
            {
                if (p.from == enc && p.shown < p.cells.Count)
                {
                    Point c = p.cells[p.shown++];
                    world[c.X, c.Y] = 2;
                    if (p.shown == p.cells.Count && p.to.state < 0)
                    {
                        p.to.state = 0;
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
