using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Tactics
{
  /// <summary>
  /// Called with no arguments when a message box finishes.
  /// </summary>
  public delegate void MsgBoxCallback();

  /// <summary>
  /// A Yes/No question drawn over the screen below it; '_' in the text breaks the line. Yes is
  /// clicked or Y/Enter, No is clicked or N/Escape.
  /// </summary>
  class StateMessageBox : State
  {
    string[] lines;
    CButton btYes, btNo;
    MsgBoxCallback cbYes, cbNo;
    State stYes, stNo;
    bool done;
    int bx, by, bw, bh;

    StateMessageBox(string text)
    {
      lines = text.Split('_');
      int textw = 0;
      foreach (string line in lines)
        textw = Math.Max(textw, (int)g.font.MeasureString(line).X);
      bw = Math.Max(textw + 24, 160);
      bh = lines.Length * g.font.LineSpacing + 40;
      bx = g.bufferW / 2 - bw / 2;
      by = g.bufferH / 2 - bh / 2;

      btYes = new CButton(g.bufferW / 2 - 55, by + bh - 24, "Yes");
      btYes.w = 50;
      btYes.AddKeyHandler(Keys.Y);
      btYes.AddKeyHandler(Keys.Enter);
      btYes.Clicked += new ClickedHandler(evYes);
      btNo = new CButton(g.bufferW / 2 + 5, by + bh - 24, "No");
      btNo.w = 50;
      btNo.AddKeyHandler(Keys.N);
      btNo.AddKeyHandler(Keys.Escape);
      btNo.Clicked += new ClickedHandler(evNo);
    }

    /// <summary>
    /// Yes ends the game; No closes the box.
    /// </summary>
    public static StateMessageBox CreateExit(string text)
    {
      return CreateYesNo(text, new MsgBoxCallback(cbExit), null);
    }

    static void cbExit()
    {
      g.EXIT = true;
    }

    /// <summary>
    /// The box removes itself before it calls yes or no, so a callback sees the stack as it was
    /// under the box.
    /// </summary>
    public static StateMessageBox CreateYesNo(string text, MsgBoxCallback yes, MsgBoxCallback no)
    {
      StateMessageBox box = new StateMessageBox(text);
      box.cbYes = yes;
      box.cbNo = no;
      return box;
    }

    /// <summary>
    /// Yes or No removes screens from the top until the chosen one is on top.
    /// </summary>
    public static StateMessageBox CreateYesNo(string text, State yes, State no)
    {
      StateMessageBox box = new StateMessageBox(text);
      box.stYes = yes;
      box.stNo = no;
      return box;
    }

    void evYes()
    {
      finish(cbYes, stYes);
    }

    void evNo()
    {
      finish(cbNo, stNo);
    }

    void finish(MsgBoxCallback cb, State st)
    {
      done = true;
      if (st != null)
      {
        while (g.stateStack[0] != st)
          g.stateStack.RemoveAt(0);
      }
      else
      {
        g.stateStack.Remove(this);
        if (cb != null)
          cb();
      }
    }

    public override void Update()
    {
      done = false;
      btYes.Update();
      if (!done)
        btNo.Update();
    }

    public override void Draw()
    {
      g.stateStack[1].Draw();
      g.spriteBatch.Draw(g.pixel, new Rectangle(0, 0, g.bufferW, g.bufferH), g.makeColor(Color.Black, (byte)120));
      g.spriteBatch.Draw(g.pixel, new Rectangle(bx, by, bw, bh), Color.Orange);
      g.spriteBatch.Draw(g.pixel, new Rectangle(bx + 2, by + 2, bw - 4, bh - 4), Color.SteelBlue);
      for (int i = 0; i < lines.Length; i++)
      {
        int lw = (int)g.font.MeasureString(lines[i]).X;
        g.spriteBatch.DrawString(g.font, lines[i], new Vector2(g.bufferW / 2 - lw / 2, by + 8 + i * g.font.LineSpacing), Color.White);
      }
      btYes.Draw();
      btNo.Draw();
    }
  }

  /// <summary>
  /// Shows the battle under it with a "Paused" notice, and removes itself on a key press or click.
  /// </summary>
  class StatePause : State
  {
    static Keys[] allKeys = (Keys[])Enum.GetValues(typeof(Keys));

    /// <summary>
    /// True on the frame any key goes down or the left button is clicked.
    /// </summary>
    internal static bool AnyPress()
    {
      if (g.mouse.click())
        return true;
      foreach (Keys key in allKeys)
        if (key != Keys.None && g.keys.press(key))
          return true;
      return false;
    }

    /// <summary>
    /// Dims what is drawn so far and centres a title and lines of text ('_' breaks them) on it.
    /// </summary>
    internal static void DrawNotice(SpriteFont font, string title, Color color, string text)
    {
      g.spriteBatch.Draw(g.pixel, new Rectangle(0, 0, g.bufferW, g.bufferH), g.makeColor(Color.Black, (byte)120));
      Vector2 size = font.MeasureString(title);
      g.spriteBatch.DrawString(font, title, new Vector2((int)(g.bufferW / 2 - size.X / 2), (int)(g.bufferH / 2 - size.Y)), color);
      string[] lines = text.Split('_');
      for (int i = 0; i < lines.Length; i++)
      {
        int lw = (int)g.font.MeasureString(lines[i]).X;
        g.spriteBatch.DrawString(g.font, lines[i], new Vector2(g.bufferW / 2 - lw / 2, g.bufferH / 2 + 8 + i * g.font.LineSpacing), Color.White);
      }
    }

    public override void Update()
    {
      if (AnyPress())
        g.stateStack.Remove(this);
    }

    public override void Draw()
    {
      g.stateStack[1].Draw();
      DrawNotice(g.fontLarger, "Paused", Color.Goldenrod, "Press any key or click to continue");
    }
  }

  /// <summary>
  /// Pushed over the battle when the player has no warrior left. A key press or click pops it, the
  /// battle and its StateBattleManager, landing on the character select for another try.
  /// </summary>
  class StateDefeat : State
  {
    public override void Update()
    {
      if (StatePause.AnyPress())
      {
        g.PlayMusic(g.musicMap, true, 0.4f);
        g.statePop(3);
      }
    }

    public override void Draw()
    {
      g.stateStack[1].Draw();
      StatePause.DrawNotice(g.fontBigNums, "Defeat", Color.Firebrick, "All your warriors have fallen._Press any key or click to return to the character select");
    }
  }

  /// <summary>
  /// Shown by Game1 while player 1's user is not the one signed in. It removes itself once that is
  /// no longer so, or on a key press or click. It can come over any screen, some of which draw the
  /// one below them, so it draws only its notice.
  /// </summary>
  class StateLoggedOut : State
  {
    public override void Update()
    {
      if (!g.player.mustStayLoggedIn || g.player.user == System.Environment.UserName || StatePause.AnyPress())
        g.stateStack.Remove(this);
    }

    public override void Draw()
    {
      StatePause.DrawNotice(g.fontLarger, "Signed Out", Color.Goldenrod, "The player's user is no longer signed in._Press any key or click to continue");
    }
  }
}
