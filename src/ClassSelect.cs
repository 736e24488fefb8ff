using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
  /// <summary>
  /// Raised with the direction of the arrow that was clicked.
  /// </summary>
  delegate void ArrowClickedHandler(Direction dir);

  class ClassList : Control
  {
    public List<int> availableActors;
    public event ClassHoveredHandler Hover;
    public event ClassSelectedHandler Select;
    public ClassList(List<int> ids, int x, int y, int w, int h) { throw new System.NotImplementedException(); }
    public void Add(int id) { throw new System.NotImplementedException(); }
    public void Remove(int id) { throw new System.NotImplementedException(); }
    public int Count() { throw new System.NotImplementedException(); }
    public bool IsMouseOver() { throw new System.NotImplementedException(); }
  }
}
