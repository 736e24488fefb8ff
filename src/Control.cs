using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
  /// <summary>
  /// Parameterless click callback, used by CMainMenuButton.Clicked.
  /// </summary>
  public delegate void ClickedHandler();

  public class Control
  {
    public virtual void Update() { }
    public virtual void Draw() { }
  }

  class ControlArray
  {
    public List<Control> controls = new List<Control>();
    public void Add(Control control) { throw new System.NotImplementedException(); }
    public void Update() { throw new System.NotImplementedException(); }
    public void Draw() { throw new System.NotImplementedException(); }
  }
}
