using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tactics
{
  /// <summary>
  /// Called with no arguments when a message box finishes.
  /// </summary>
  public delegate void MsgBoxCallback();

  class StateMessageBox : State
  {
    public static StateMessageBox CreateExit(string text) { throw new System.NotImplementedException(); }
    public static StateMessageBox CreateYesNo(string text, MsgBoxCallback yes, MsgBoxCallback no) { throw new System.NotImplementedException(); }
    public static StateMessageBox CreateYesNo(string text, State yes, State no) { throw new System.NotImplementedException(); }
  }

  class StatePause : State
  {
  }

  class StateDefeat : State
  {
  }

  class StateLoggedOut : State
  {
  }
}
