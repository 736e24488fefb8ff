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
    public void Add(Control control)
    {
      controls.Add(control);
    }

    /// <summary>
    /// Updates the controls in the order they were added. A click handler may add to the list, so
    /// it is walked by index.
    /// </summary>
    public void Update()
    {
      for (int i = 0; i < controls.Count; i++)
        controls[i].Update();
    }

    public void Draw()
    {
      for (int i = 0; i < controls.Count; i++)
        controls[i].Draw();
    }
  }
}
