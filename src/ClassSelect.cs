using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
  /// <summary>
  /// Raised with the direction of the arrow that was clicked.
  /// </summary>
  delegate void ArrowClickedHandler(Direction dir);
}
