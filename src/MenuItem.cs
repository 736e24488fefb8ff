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

  class CMenu : Control
  {
    public int x, y, w, h;
    public bool visible, mouseover;
    public int numOver;
    public CMenuItem itemOver;
    public event ClickedHandler ClickedOff;
    public CMenu(int x, int y) { throw new System.NotImplementedException(); }
    public void Add(CMenuItem item) { throw new System.NotImplementedException(); }
  }

  class CMenuItem
  {
    public Color color;
    public event MenuItemClickedHandler Clicked;
    public CMenuItem(string text) { throw new System.NotImplementedException(); }
    public void AddKeyHandler(Keys key) { throw new System.NotImplementedException(); }
  }

  class CMenuToggleItem : CMenuItem
  {
    public bool Toggle;
    public event MenuItemClickedHandler Toggled, Untoggled;
    public CMenuToggleItem(string text, bool state) : base(text) { throw new System.NotImplementedException(); }
  }

  class CMenuMessageItem : CMenuItem
  {
    public int Message;
    public new event MenuItemClickedMessageHandler Clicked;
    public CMenuMessageItem(string text, int msg) : base(text) { throw new System.NotImplementedException(); }
  }

  class CMenuSpacer : CMenuItem
  {
    public CMenuSpacer() : base("") { throw new System.NotImplementedException(); }
  }
}
