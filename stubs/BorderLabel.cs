// Stand-in for cSouza.WinForms.Controls.BorderLabel, outside code that no registry serves:
// a Label that paints its text in ForeColor with an outline BorderSize wide in BorderColor.
namespace cSouza.WinForms.Controls {
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;

  public class BorderLabel : Label {
    private float borderSize;
    private Color borderColor;

    public float BorderSize {
      get { return borderSize; }
      set { borderSize = value; Invalidate(); }
    }

    public Color BorderColor {
      get { return borderColor; }
      set { borderColor = value; Invalidate(); }
    }

    protected override void OnPaint(PaintEventArgs e) {
      using (var path = new GraphicsPath())
      using (var fill = new SolidBrush(ForeColor))
      using (var outline = new Pen(borderColor, 2 * borderSize))
      using (var format = new StringFormat(StringFormat.GenericDefault)) {
        // The caller breaks the lines: one that the path draws a little wider than measured is not wrapped again.
        format.FormatFlags |= StringFormatFlags.NoWrap;
        path.AddString(Text, Font.FontFamily, (int) Font.Style, e.Graphics.DpiY * Font.SizeInPoints / 72,
                       ClientRectangle, format);
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        // The pen is centred on the glyph edges; the fill covers its inner half.
        outline.LineJoin = LineJoin.Round;
        if (borderSize > 0) {
          e.Graphics.DrawPath(outline, path);
        }
        e.Graphics.FillPath(fill, path);
      }
    }
  }
}
