/*
 * A double-buffered control that paints one of three screens, chosen by CurrentScreen, in black
 * over its back colour. Setting CurrentScreen invalidates the control so the next paint shows the
 * change, and BLANK adds nothing to the base painting. The sign-on screen shows the assembly name
 * and version. The big-number screen reads the level, weightings, maximum, recording state and bar
 * range from the instrument of the MainForm that hosts the control. Every font size and area is a
 * fraction of the client size, so the layout scales with the control.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using dB24.Instrument;

namespace dB24
{
  /// <summary>
  /// The instrument's LCD, drawn in black on the back colour: blank, the sign-on, or the live
  /// reading of the form's instrument.
  /// </summary>
  public class LcdScreen : Control
  {
    #region Fields

    public enum EScreen
    {
      BLANK,
      SIGN_ON,
      BIG_NUMBER
    };

    private EScreen currentScreen = EScreen.BLANK;

    #endregion

    #region Constructors

    public LcdScreen()
    {
      this.DoubleBuffered = true;
    }

    #endregion

    #region Properties

    public EScreen CurrentScreen
    {
      get { return (currentScreen); }
      set
      {
        currentScreen = value;
        Invalidate();
      }
    }

    #endregion

    #region Painting

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      switch (currentScreen)
      {
        case EScreen.SIGN_ON:
          PaintSignOn(e.Graphics);
          break;
        case EScreen.BIG_NUMBER:
          // Precondition: the control must sit on a MainForm, because this screen has no
          // instrument of its own and the cast would fail otherwise.
          PaintBigNumber(e.Graphics, ((MainForm)FindForm()).instrument);
          break;
      }
    }

    private void PaintSignOn(Graphics g)
    {
      AssemblyName name = Assembly.GetExecutingAssembly().GetName();
      int h = ClientSize.Height;

      using (Font nameFont = LcdFont(h * 0.30f))
      using (Font versionFont = LcdFont(h * 0.12f))
      {
        DrawText(g, name.Name, nameFont, new RectangleF(0, 0, ClientSize.Width, h * 0.65f), StringAlignment.Center);
        DrawText(g, name.Version.ToString(), versionFont, new RectangleF(0, h * 0.65f, ClientSize.Width, h * 0.25f), StringAlignment.Center);
      }
    }

    private void PaintBigNumber(Graphics g, BasicInstrument instrument)
    {
      int w = ClientSize.Width;
      int h = ClientSize.Height;
      // The left 72% holds the big level, right-aligned and kept 8 pixels clear of the column. The
      // units, weightings and maximum sit left-aligned to the right of it. For example, w = 200
      // puts the column at x = 144.
      float column = w * 0.72f;

      using (Font bigFont = LcdFont(h * 0.42f))
      using (Font unitFont = LcdFont(h * 0.15f))
      using (Font smallFont = LcdFont(h * 0.11f))
      {
        // the level, with its units and weightings to the right
        DrawText(g, instrument.LastValueString(BasicInstrument.EStringType.DISPLAY), bigFont, new RectangleF(0, h * 0.10f, column - 8, h * 0.50f), StringAlignment.Far);
        DrawText(g, "dB", unitFont, new RectangleF(column, h * 0.12f, w - column, h * 0.18f), StringAlignment.Near);
        DrawText(g, instrument.LastFrequencyWeightString + " " + instrument.LastTimeWeightString, unitFont, new RectangleF(column, h * 0.30f, w - column, h * 0.18f), StringAlignment.Near);
        DrawText(g, "MAX " + instrument.LastMaxValueString(BasicInstrument.EStringType.DISPLAY), smallFont, new RectangleF(column, h * 0.48f, w - column, h * 0.14f), StringAlignment.Near);

        // recording state, top left
        string state = string.Empty;
        if (instrument.currentState.Recording)
          state = instrument.currentState.Paused ? "REC PAUSE" : "REC";
        DrawText(g, state, smallFont, new RectangleF(4, 2, column, h * 0.14f), StringAlignment.Near);

        // the bar from the range's minimum to its maximum, with a mark at the 5 second maximum
        BasicInstrument.BarRange range = instrument.LastBarRange;
        RectangleF bar = new RectangleF(6, h * 0.66f, w - 12, h * 0.12f);
        g.DrawRectangle(Pens.Black, bar.X, bar.Y, bar.Width, bar.Height);
        g.FillRectangle(Brushes.Black, bar.X, bar.Y, bar.Width * BarFraction(instrument.LastValue, range), bar.Height);
        // The mark uses the same range as the fill, so it lines up with where the bar would end at
        // the 5 second maximum.
        float mark = bar.X + bar.Width * BarFraction(instrument.Max5Sec, range);
        g.DrawLine(Pens.Black, mark, bar.Y - 3, mark, bar.Bottom + 3);

        RectangleF scale = new RectangleF(bar.X, bar.Bottom + 2, bar.Width, h - bar.Bottom - 2);
        DrawText(g, range.min.ToString("##0"), smallFont, scale, StringAlignment.Near);
        DrawText(g, range.max.ToString("##0"), smallFont, scale, StringAlignment.Far);
      }
    }

    private static float BarFraction(double value, BasicInstrument.BarRange range)
    {
      // This is the value's linear position within the range, clamped to 0..1. For example, with
      // min 30 and max 130, a value of 80 gives 0.5 and a value of 140 gives 1, so the fill never
      // runs past the outline.
      double fraction = (value - range.min) / (range.max - range.min);
      return ((float)Math.Max(0.0, Math.Min(1.0, fraction)));
    }

    private static Font LcdFont(float pixels)
    {
      // Sizes are given in pixels rather than points, so text follows the control's height.
      return (new Font(FontFamily.GenericSansSerif, pixels, FontStyle.Bold, GraphicsUnit.Pixel));
    }

    private static void DrawText(Graphics g, string text, Font font, RectangleF area, StringAlignment alignment)
    {
      using (StringFormat format = new StringFormat())
      {
        format.Alignment = alignment;
        // Text is always centred vertically in its rectangle; callers choose only the horizontal
        // alignment.
        format.LineAlignment = StringAlignment.Center;
        g.DrawString(text, font, Brushes.Black, area, format);
      }
    }

    #endregion
  } // end of public class LcdScreen
} // end of namespace dB24
