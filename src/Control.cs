using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
  /// <summary>
  /// Parameterless click callback, used by CMainMenuButton.Clicked.
  /// </summary>
  public delegate void ClickedHandler();
}
