/*
 * xUnit tests of the two drawn controls. They cover SkinnedButton's choice of image by state and
 * the region it builds from a mask. They also cover LcdScreen's painting, both when blank and as
 * readings from a StandInMeter arrive through a shown MainForm. Picture renders a control to a
 * bitmap and returns it as a Base64 BMP string, so two renderings compare as plain strings.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using dB24.Controls;
using Xunit;

namespace dB24.Tests
{
    public class FaceTests
    {
        private static string Picture(Control control)
        {
            using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
            using (MemoryStream stream = new MemoryStream())
            {
                control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                bitmap.Save(stream, ImageFormat.Bmp);
                return (Convert.ToBase64String(stream.ToArray()));
            }
        }

        [Fact]
        public void SkinnedButtonShowsTheDisabledImageOnlyWhileDisabled()
        {
            Bitmap normal = new Bitmap(4, 4);
            Bitmap disabled = new Bitmap(4, 4);
            SkinnedButton button = new SkinnedButton();
            button.NormalImage = normal;
            button.DisabledImage = disabled;

            // Toggling Enabled runs OnEnabledChanged, which picks the image again. Assert.Same
            // checks for the exact instance, not merely an equal picture.
            button.Enabled = false;
            Assert.Same(disabled, button.Image);
            button.Enabled = true;
            Assert.Same(normal, button.Image);
        }

        [Fact]
        public void SkinnedButtonMaskLeavesTheTransparentPixelsOut()
        {
            Bitmap mask = new Bitmap(3, 2);
            using (Graphics g = Graphics.FromImage(mask))
                g.Clear(Color.Red);
            // Row 0 reads red, blue, red and row 1 is all red. With blue transparent, only pixel
            // (1, 0) should be left out of the region.
            mask.SetPixel(1, 0, Color.Blue);
            SkinnedButton button = new SkinnedButton();

            // in the designer's order
            button.MaskBitmap = mask;
            button.TransparentColor = Color.Blue;

            Assert.False(button.Region.IsVisible(1, 0));
            Assert.True(button.Region.IsVisible(0, 0));
            Assert.True(button.Region.IsVisible(2, 1));
        }

        [Fact]
        public void LcdScreenBlankIsThePlainBackColour()
        {
            LcdScreen screen = new LcdScreen();
            screen.Size = new Size(60, 30);
            // CurrentScreen starts as BLANK, so every pixel must equal this back colour.
            screen.BackColor = Color.FromArgb(109, 126, 118);

            using (Bitmap bitmap = new Bitmap(60, 30))
            {
                screen.DrawToBitmap(bitmap, new Rectangle(0, 0, 60, 30));
                for (int y = 0; y < 30; y++)
                    for (int x = 0; x < 60; x++)
                        Assert.Equal(screen.BackColor.ToArgb(), bitmap.GetPixel(x, y).ToArgb());
            }
        }

        [Fact]
        public void LcdScreenDrawsEachNewReading()
        {
            using (StandInMeter meter = new StandInMeter("45.2,47.1,N,N\n88.8,90.1,N,N\n"))
            {
                MainForm form = Test.ShowMainForm(meter.Path);
                try
                {
                    LcdScreen screen = form.Controls.OfType<LcdScreen>().Single();
                    screen.CurrentScreen = LcdScreen.EScreen.BIG_NUMBER;
                    // Waiting for the first reading before taking the reference picture means the
                    // test compares two readings, not the empty first draw.
                    Assert.True(Test.PumpUntil(() => form.instrument.LastAValue > 0, 3000));

                    string first = Picture(screen);
                    Assert.True(Test.PumpUntil(() => Picture(screen) != first, 3000));
                }
                finally
                {
                    Test.Close(form);
                }
            }
        }
    }
}
