using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
  public delegate void MenuItemClickedHandler();
  /// <summary>
  /// Passes an integer message to the click handler.
  /// </summary>
  public delegate void MenuItemClickedMessageHandler(int msg);
}
