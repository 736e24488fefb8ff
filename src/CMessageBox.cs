using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
  /// <summary>
  /// Called with no arguments when a message box finishes.
  /// </summary>
  public delegate void MsgBoxCallback();
}
