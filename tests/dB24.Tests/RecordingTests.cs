/*
 * Runs a recording against a StandInMeter in a shown MainForm and reads the file back while it
 * grows. It checks the row format and rate, and that a pause stops new rows. It also checks that a
 * recording started again after stopping while paused writes to its new file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace dB24.Tests
{
    public class RecordingTests
    {
        private static string[] Rows(string file)
        {
            // FileShare.ReadWrite lets the test read the file while the recording still holds it
            // open for writing.
            using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return (reader.ReadToEnd().Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void RecordsOneRowASecondOfTheMetersLevelsAndNoneWhilePaused()
        {
            string file = Path.GetTempFileName();
            string next = Path.GetTempFileName();
            // A decimal comma and the Thai calendar: the rows keep "." and the common year all the same.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
            Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator = ",";
            using (StandInMeter meter = new StandInMeter("45.2,47.1,N,N\n"))
            {
                MainForm form = Test.ShowMainForm(meter.Path);
                try
                {
                    form.instrument.currentState.FilePath = file;
                    form.instrument.currentState.Recording = true;
                    Test.Pump(3000);

                    string[] rows = Rows(file);
                    // Over 3 seconds at one row a second, a range of 2 to 4 rows allows for timing
                    // at the start and end of the pump.
                    Assert.InRange(rows.Length, 2, 4);
                    // DateTime.Now.Year is the Gregorian year, so rows carrying the Thai
                    // calendar's year would not match.
                    Assert.All(rows, row => Assert.Matches("^" + DateTime.Now.Year + @"-\d\d-\d\d,\d\d:\d\d:\d\d,LAF,45\.2,LCF,47\.1$", row));

                    form.instrument.currentState.Paused = true;
                    Test.Pump(500);
                    int paused = Rows(file).Length;
                    // Counting after 500 ms and again 2 seconds later shows that no row arrives
                    // while paused.
                    Test.Pump(2000);
                    Assert.Equal(paused, Rows(file).Length);

                    // stopped while paused, the next recording starts unpaused
                    form.instrument.currentState.Recording = false;
                    form.instrument.currentState.FilePath = next;
                    form.instrument.currentState.Recording = true;
                    Assert.True(Test.PumpUntil(() => Rows(next).Any(), 3000));
                }
                finally
                {
                    Test.Close(form);
                    // The culture is restored in finally so later tests on this thread get their
                    // usual number format back.
                    Thread.CurrentThread.CurrentCulture = culture;
                    File.Delete(file);
                    File.Delete(next);
                }
            }
        }
    }
}
