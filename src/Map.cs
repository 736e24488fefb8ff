using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
    /// <summary>
    /// A battle map: a grid of block stacks, each stack's count being its height, read from
    /// Content/maps/&lt;id&gt;.txt. The file holds the heights as digits, one row per line, then a
    /// blank line and a grid of marks: '.' plain, '1' player slot, '2' enemy slot, '3' hard-mode
    /// enemy slot, '#' rock and '~' water (neither walkable). Height 0 is a hole.
    /// </summary>
    class Map
    {
        // Block kinds; the top block of a stack tells whether it can be walked on.
        const int DIRT = 0, GRASS = 1, ROCK = 2, WATER = 3;
        static Color[] blockColors = { new Color(140, 105, 70), new Color(95, 165, 75), new Color(125, 125, 135), new Color(70, 115, 205) };

        static Texture2D block, blockTop;

        public int w, h;
        public List<int>[,] map;
        public int[,] actorPlacement;
        public bool[,] highlight1, highlight2, highlight3;
        public Actor selectedActor;
        public bool showActors;
        public int cx = -1, cy = -1;

        public static void init()
        {
            block = g.LoadImg("UI/block");
            blockTop = g.LoadImg("UI/blocktop");
        }

        public Map(int id)
        {
            List<string> lines = new List<string>();
            using (StreamReader sr = new StreamReader(TitleContainer.OpenStream("Content/maps/" + id + ".txt")))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    lines.Add(line.Trim());
                }
            }
            h = lines.IndexOf("");
            w = lines[0].Length;
            map = new List<int>[w, h];
            actorPlacement = new int[w, h];
            for (int x = 0; x < w; x++)
            {
                for (int y = 0; y < h; y++)
                {
                    char mark = lines[h + 1 + y][x];
                    int top = mark == '#' ? ROCK : mark == '~' ? WATER : GRASS;
                    int height = lines[y][x] - '0';
                    map[x, y] = new List<int>();
                    for (int k = 0; k < height; k++)
                    {
                        map[x, y].Add(k == height - 1 ? top : DIRT);
                    }
                    if (mark >= '1' && mark <= '3')
                    {
                        actorPlacement[x, y] = mark - '0';
                    }
                }
            }
        }

        public int height(int x, int y)
        {
            return map[x, y].Count;
        }

        /// <summary>
        /// False off the map too: Attack.moveAt steps without a bounds check.
        /// </summary>
        public bool walkable(int x, int y)
        {
            if (x < 0 || y < 0 || x >= w || y >= h || map[x, y].Count == 0)
            {
                return false;
            }
            int top = map[x, y][map[x, y].Count - 1];
            return top != ROCK && top != WATER;
        }

        /// <summary>
        /// Every cell with ground can be aimed at; only holes can't.
        /// </summary>
        public bool targetable(int x, int y)
        {
            return map[x, y].Count > 0;
        }

        /// <summary>
        /// Whether one step from (x, y) along dir is allowed: both cells walkable and the height
        /// changing by at most 1, as in Attack.walkableRec.
        /// </summary>
        public bool canWalk(int x, int y, Direction dir)
        {
            int nx = x + dir.X(), ny = y + dir.Y();
            return walkable(x, y) && walkable(nx, ny) && Math.Abs(height(nx, ny) - height(x, y)) <= 1;
        }

        public void setCursor(int x, int y)
        {
            cx = x;
            cy = y;
        }

        public void resetCursor()
        {
            cx = -1;
            cy = -1;
        }

        /// <summary>
        /// Moves (x, y) to the nearest true cell lying within 45 degrees of heading, preferring
        /// cells close to the heading's line. Returns false, leaving (x, y) alone, when there is
        /// none.
        /// </summary>
        public bool moveSelection(ref int x, ref int y, Heading heading, ref bool[,] cells)
        {
            int best = int.MaxValue, bestOff = 0, bx = -1, by = -1;
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    if (!cells[i, j])
                    {
                        continue;
                    }
                    int dx = i - x, dy = j - y;
                    // along: progress along the heading; off: distance from its line.
                    int along = dx * heading.x + dy * heading.y;
                    int off = Math.Abs(dx * heading.y - dy * heading.x);
                    if (along <= 0 || off > along)
                    {
                        continue;
                    }
                    int score = along + 2 * off;
                    if (score < best || (score == best && off < bestOff))
                    {
                        best = score;
                        bestOff = off;
                        bx = i;
                        by = j;
                    }
                }
            }
            if (bx < 0)
            {
                return false;
            }
            x = bx;
            y = by;
            return true;
        }

        /// <summary>
        /// Draws the map centred on tile (x, y) and lifted by z pixels, as Actor.draw places
        /// actors: cells go back to front (by x + y), each stack bottom up, then its highlights
        /// and the actors standing on it. A tile top at height k sits 32 px below g.isoY of
        /// level k, where StateBattle.GetIsoCoords looks for it.
        /// </summary>
        public void Draw(float x, float y, float z, GameState gs)
        {
            int left = g.render.Width / 2 - 32 - g.isoX(x, y, 0);
            int top = g.render.Height / 2 + 32 - g.isoY(x, y, 0) + (int)z;
            for (int s = 0; s < w + h - 1; s++)
            {
                for (int i = Math.Max(0, s - h + 1); i <= Math.Min(s, w - 1); i++)
                {
                    int j = s - i;
                    List<int> stack = map[i, j];
                    for (int k = 0; k < stack.Count; k++)
                    {
                        g.spriteBatch.Draw(block, new Vector2(left + g.isoX(i, j, k + 1), top + g.isoY(i, j, k + 1)), blockColors[stack[k]]);
                    }
                    if (stack.Count > 0)
                    {
                        Vector2 pos = new Vector2(left + g.isoX(i, j, 0), top + g.isoY(i, j, stack.Count));
                        if (highlight1 != null && highlight1[i, j])
                        {
                            g.spriteBatch.Draw(blockTop, pos, g.makeColor(new Color(80, 160, 255), 0.5f));
                        }
                        if (highlight2 != null && highlight2[i, j])
                        {
                            g.spriteBatch.Draw(blockTop, pos, g.makeColor(new Color(255, 70, 50), 0.5f));
                        }
                        if (highlight3 != null && highlight3[i, j])
                        {
                            g.spriteBatch.Draw(blockTop, pos, g.makeColor(new Color(255, 220, 60), 0.4f));
                        }
                        if (selectedActor != null && selectedActor.ix == i && selectedActor.iy == j)
                        {
                            g.spriteBatch.Draw(blockTop, pos, g.makeColor(new Color(255, 255, 160), 0.5f));
                        }
                        if (i == cx && j == cy)
                        {
                            g.spriteBatch.Draw(blockTop, pos, g.makeColor(Color.White, 0.6f));
                        }
                    }
                    if (showActors)
                    {
                        foreach (Actor actor in gs.actors)
                        {
                            if (actor.ix == i && actor.iy == j)
                            {
                                actor.draw(x, y, z);
                            }
                        }
                    }
                }
            }
        }
    }
}
