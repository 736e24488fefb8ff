using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
  /// <summary>
  /// Raised with the direction of the arrow that was clicked.
  /// </summary>
  delegate void ArrowClickedHandler(Direction dir);

  /// <summary>
  /// A column of warriors, each a portrait and a name. Hover is raised every frame with the id
  /// under the pointer and Select with the id clicked. Id 0, the random pick, stays last: Add puts
  /// new ids in front of it. When more entries are held than fit, the mouse wheel scrolls them.
  /// </summary>
  class ClassList : Control
  {
    const int ROW = 34;

    public List<int> actorIds;
    public event ClassHoveredHandler Hover;
    public event ClassSelectedHandler Select;
    int x, y, w, h;
    int top;
    int numOver;

    public ClassList(List<int> ids, int x, int y, int w, int h)
    {
      actorIds = ids;
      this.x = x;
      this.y = y;
      this.w = w;
      this.h = h;
      numOver = -1;
    }

    public void Add(int id)
    {
      int at = actorIds.Count;
      if (at > 0 && actorIds[at - 1] == 0)
        at--;
      actorIds.Insert(at, id);
    }

    public void Remove(int id)
    {
      actorIds.Remove(id);
      top = System.Math.Max(0, System.Math.Min(top, actorIds.Count - Rows()));
    }

    public int Count()
    {
      return actorIds.Count;
    }

    public bool IsMouseOver()
    {
      return g.mouse.x > x && g.mouse.x < x + w && g.mouse.y > y && g.mouse.y < y + h;
    }

    int Rows()
    {
      return h / ROW;
    }

    public override void Update()
    {
      numOver = -1;
      if (!IsMouseOver())
        return;

      if (g.mouse.scroll() != 0)
        top = System.Math.Max(0, System.Math.Min(top - g.mouse.scroll() / 120, actorIds.Count - Rows()));

      int row = (g.mouse.y - y) / ROW;
      if (row < Rows() && top + row < actorIds.Count)
      {
        numOver = top + row;
        int id = actorIds[numOver];
        if (Hover != null)
          Hover(id);
        if (g.mouse.click())
        {
          g.mouse.handled = true;
          numOver = -1;
          if (Select != null)
            Select(id);
        }
      }
    }

    public override void Draw()
    {
      g.spriteBatch.Draw(g.pixel, new Rectangle(x, y, w, h), g.players.color(1));
      g.spriteBatch.Draw(g.pixel, new Rectangle(x + 1, y + 1, w - 2, h - 2), g.makeColor(Color.White, (byte)128));
      for (int r = 0; r < Rows() && top + r < actorIds.Count; r++)
      {
        int id = actorIds[top + r];
        int ry = y + r * ROW;
        if (top + r == numOver)
          g.spriteBatch.Draw(g.pixel, new Rectangle(x + 1, ry + 1, w - 2, ROW - 1), new Color(163, 183, 178));
        g.spriteBatch.Draw(Actor.getImg(id), new Vector2(x + 2, ry + 2), new Rectangle(16, 4, 32, 31), Color.White);
        g.spriteBatch.DrawString(g.font, Actor.name(id), new Vector2(x + 38, ry + ROW / 2 - (int)g.font.MeasureString(Actor.name(id)).Y / 2), Color.Black);
      }
      // A bar at the right edge shows which part of a longer list is in view.
      if (actorIds.Count > Rows())
      {
        int barH = (h - 2) * Rows() / actorIds.Count;
        int barY = y + 1 + (h - 2) * top / actorIds.Count;
        g.spriteBatch.Draw(g.pixel, new Rectangle(x + w - 3, barY, 2, barH), new Color(45, 74, 103));
      }
    }
  }
}
