/*
 * Draws a text-only menu button in the larger font. Update tests the pointer against the button's
 * box each frame and raises Clicked when a visible, hovered button is clicked. Draw paints the
 * label in the highlight colour while hovered, so Update must run before Draw for the colour to
 * follow the pointer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Tactics
{
  public class CMainMenuButton : Control
  {

    int x;
    int y;
    int w;
    int h;
    string label;
    Color normal;
    Color highlight;
    bool mouseover;

    public bool Visible;

    public event ClickedHandler Clicked;

    public CMainMenuButton(int x, int y, int w, int h, string text, Color normal, Color highlight)
    {
      init(x, y, w, h, text, normal, highlight);
    }

    /// <summary>
    /// The box is sized to the measured label and centred on x: for x=400 and a label 100 wide, the
    /// box runs from 350 to 450.
    /// </summary>
    public CMainMenuButton(int x, int y, string text, Color normal, Color highlight)
    {
      Vector2 size = g.fontLarger.MeasureString(text);
      init(x - (int)(size.X / 2), y, (int)size.X, (int)size.Y, text, normal, highlight);
    }

    private void init(int x, int y, int w, int h, string text, Color normal, Color highlight)
    {
      this.x = x;
      this.y = y;
      this.w = w;
      this.h = h;
      label = text;
      this.normal = normal;
      this.highlight = highlight;
      Visible = true;
    }

    public override void Update()
    {
      // The edges are exclusive and the bottom 5 pixels are left out, so a box 30 high reacts only
      // from y+1 to y+24.
      if ((g.mouse.x > x) && (g.mouse.x < x + w) &&
          (g.mouse.y > y) && (g.mouse.y < y + h - 5))
        mouseover = true;
      else mouseover = false;

      // Hover is still worked out while the button is hidden, but a hidden button never fires.
      if (Visible && mouseover && g.mouse.click() && Clicked != null)
        Clicked();
    }

    public override void Draw()
    {
      if (Visible)
      {
        Color display;
        if (mouseover)
          display = highlight;
        else display = normal;

        g.spriteBatch.DrawString(g.fontLarger, label, new Vector2(x, y),
                                 display);
      }
    }
  }

}
