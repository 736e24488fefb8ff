using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Tactics
{
  public delegate void MenuItemClickedHandler();
  /// <summary>
  /// Passes an integer message to the click handler.
  /// </summary>
  public delegate void MenuItemClickedMessageHandler(int msg);

  /// <summary>
  /// A column of items drawn like CButton. w only grows to fit the items, and h is final once all
  /// items are added. numOver and itemOver tell the item under the pointer (-1 and null when none).
  /// </summary>
  class CMenu : Control
  {
    const int PAD = 2;

    public int x, y, w, h;
    public bool visible, mouseover;
    public int numOver;
    public CMenuItem itemOver;
    public event ClickedHandler ClickedOff;
    List<CMenuItem> items = new List<CMenuItem>();

    public CMenu(int x, int y)
    {
      this.x = x;
      this.y = y;
      h = 2 * PAD;
      visible = true;
      numOver = -1;
    }

    public void Add(CMenuItem item)
    {
      items.Add(item);
      h += item.Height();
      if (item.Width() + 2 * PAD > w)
        w = item.Width() + 2 * PAD;
    }

    public override void Update()
    {
      numOver = -1;
      itemOver = null;
      mouseover = false;
      if (!visible)
        return;

      mouseover = g.mouse.x > x && g.mouse.x < x + w && g.mouse.y > y && g.mouse.y < y + h;
      if (mouseover)
      {
        int iy = y + PAD;
        for (int i = 0; i < items.Count; i++)
        {
          if (g.mouse.y >= iy && g.mouse.y < iy + items[i].Height())
          {
            numOver = i;
            itemOver = items[i];
          }
          iy += items[i].Height();
        }
      }

      if (g.mouse.click())
      {
        if (mouseover)
        {
          // The whole menu takes the click, so the map under it does not.
          g.mouse.handled = true;
          if (itemOver != null)
            itemOver.Click();
          return;
        }
        // A click that another control already took (the Menu button) is not a click off.
        if (!g.mouse.handled && ClickedOff != null)
        {
          ClickedOff();
          return;
        }
      }

      foreach (CMenuItem item in items)
      {
        if (item.Triggered())
        {
          g.mouse.handled = true;
          item.Click();
          return;
        }
      }
    }

    public override void Draw()
    {
      if (!visible)
        return;
      g.spriteBatch.Draw(g.pixel, new Rectangle(x, y, w, h), new Color(45, 74, 103));
      g.spriteBatch.Draw(g.pixel, new Rectangle(x + 1, y + 1, w - 2, h - 2), new Color(163, 163, 163));
      int iy = y + PAD;
      for (int i = 0; i < items.Count; i++)
      {
        items[i].Draw(x + PAD, iy, w - 2 * PAD, i == numOver);
        iy += items[i].Height();
      }
    }
  }

  class CMenuItem
  {
    public Color color;
    public event MenuItemClickedHandler Clicked;
    protected string text;
    List<Keys> triggers;

    public CMenuItem(string text)
    {
      this.text = text;
      color = Color.Black;
    }

    public void AddKeyHandler(Keys key)
    {
      if (triggers == null)
        triggers = new List<Keys>();
      triggers.Add(key);
    }

    internal bool Triggered()
    {
      if (triggers != null)
        foreach (Keys key in triggers)
          if (g.keys.press(key))
            return true;
      return false;
    }

    internal virtual int Height()
    {
      return 14;
    }

    internal virtual int Width()
    {
      return (int)g.font.MeasureString(text).X + 12;
    }

    internal virtual void Click()
    {
      if (Clicked != null)
        Clicked();
    }

    internal virtual void Draw(int x, int y, int w, bool over)
    {
      if (over)
        g.spriteBatch.Draw(g.pixel, new Rectangle(x, y, w, Height()), new Color(163, 183, 178));
      g.spriteBatch.DrawString(g.font, text, new Vector2(x + 4, y + Height() / 2 - (int)g.font.MeasureString(text).Y / 2), color);
    }
  }

  /// <summary>
  /// Flips Toggle on each click and raises Toggled when it turns on, Untoggled when it turns off.
  /// A box at the right shows the state.
  /// </summary>
  class CMenuToggleItem : CMenuItem
  {
    public bool Toggle;
    public event MenuItemClickedHandler Toggled, Untoggled;

    public CMenuToggleItem(string text, bool state) : base(text)
    {
      Toggle = state;
    }

    internal override int Width()
    {
      return base.Width() + 14;
    }

    internal override void Click()
    {
      Toggle = !Toggle;
      if (Toggle)
      {
        if (Toggled != null)
          Toggled();
      }
      else if (Untoggled != null)
        Untoggled();
    }

    internal override void Draw(int x, int y, int w, bool over)
    {
      base.Draw(x, y, w, over);
      Rectangle box = new Rectangle(x + w - 12, y + Height() / 2 - 4, 8, 8);
      g.spriteBatch.Draw(g.pixel, box, new Color(45, 74, 103));
      box.Inflate(-1, -1);
      g.spriteBatch.Draw(g.pixel, box, new Color(220, 220, 220));
      if (Toggle)
      {
        box.Inflate(-1, -1);
        g.spriteBatch.Draw(g.pixel, box, color);
      }
    }
  }

  class CMenuMessageItem : CMenuItem
  {
    public int Message;
    public new event MenuItemClickedMessageHandler Clicked;

    public CMenuMessageItem(string text, int msg) : base(text)
    {
      Message = msg;
    }

    internal override void Click()
    {
      if (Clicked != null)
        Clicked(Message);
    }
  }

  /// <summary>
  /// A short gap with a rule across it; clicking it does nothing.
  /// </summary>
  class CMenuSpacer : CMenuItem
  {
    public CMenuSpacer() : base("") { }

    internal override int Height()
    {
      return 6;
    }

    internal override void Click() { }

    internal override void Draw(int x, int y, int w, bool over)
    {
      g.spriteBatch.Draw(g.pixel, new Rectangle(x + 2, y + 2, w - 4, 1), new Color(45, 74, 103));
    }
  }
}
