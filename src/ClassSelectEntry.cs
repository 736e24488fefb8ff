/*
 * Declares the callback shapes for a warrior hovered or chosen by id.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
  delegate void ClassHoveredHandler(int id);
  delegate void ClassSelectedHandler(int id);
}
