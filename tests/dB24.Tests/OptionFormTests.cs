/*
 * Checks that the options dialog changes the instrument only on OK. Cancel leaves the path,
 * interval and detection as they were, while OK sets the new path and interval and clears
 * hidDetected. Answer shows the dialog, fills its only text box and numeric box, and clicks the
 * accept or cancel button.
 */
using System.Linq;
using System.Windows.Forms;
using dB24.OptionFormModel;
using Xunit;

namespace dB24.Tests
{
    public class OptionFormTests
    {
        private static void Answer(OptionForm options, string path, int interval, bool ok)
        {
            options.Show();
            options.Controls.OfType<TextBox>().Single().Text = path;
            options.Controls.OfType<NumericUpDown>().Single().Value = interval;
            ((Button)(ok ? options.AcceptButton : options.CancelButton)).PerformClick();
            options.Close();
        }

        [Fact]
        public void OkAppliesThePathAndIntervalAndCancelDoesNot()
        {
            using (StandInMeter meter = new StandInMeter("45.2,47.1,N,N\n"))
            {
                MainForm form = Test.ShowMainForm(meter.Path);
                try
                {
                    Assert.True(form.instrument.hid.hidDetected);
                    int interval = form.instrument.currentState.IntervalMS;

                    Answer(new OptionForm(form), "/tmp/other-meter", 250, false);
                    Assert.Equal(meter.Path, form.instrument.hid.hidPath);
                    Assert.Equal(interval, form.instrument.currentState.IntervalMS);
                    Assert.True(form.instrument.hid.hidDetected);

                    Answer(new OptionForm(form), "/tmp/other-meter", 250, true);
                    Assert.Equal("/tmp/other-meter", form.instrument.hid.hidPath);
                    Assert.Equal(250, form.instrument.currentState.IntervalMS);
                    Assert.False(form.instrument.hid.hidDetected);
                }
                finally
                {
                    Test.Close(form);
                }
            }
        }
    }
}
