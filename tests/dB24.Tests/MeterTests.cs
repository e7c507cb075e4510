/*
 * xUnit tests that drive BasicInstrument and Hid against a StandInMeter reached through its device
 * path. They check how a reply becomes log, reading and display strings, and how overload and
 * under-range flags replace the levels. They also check how reply text is verified and unwrapped,
 * how a stopped meter is lost and found again, and how DeviceNameMatch reads a device-interface
 * broadcast built in unmanaged memory.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using dB24.Instrument;
using dB24.USB;
using Xunit;

namespace dB24.Tests
{
    public class MeterTests
    {
        private static BasicInstrument Connect(StandInMeter meter)
        {
            BasicInstrument instrument = new BasicInstrument();
            instrument.hid.hidPath = meter.Path;
            Assert.True(instrument.hid.LocateHID(IntPtr.Zero));
            return (instrument);
        }

        [Fact]
        public void ReadsTheMetersLevels()
        {
            using (StandInMeter meter = new StandInMeter("45.2,47.1,N,N\n", "--time S"))
            {
                BasicInstrument instrument = Connect(meter);

                Assert.True(instrument.GetSingleReading());
                Assert.Equal("LAS,45.2,LCS,47.1", instrument.BuildLastLogReading());
                Assert.Equal("45.2,47.1,45.2,47.1", instrument.BuildLastReading());
                Assert.Equal("45.2", instrument.LastValueString(BasicInstrument.EStringType.DISPLAY));
            }
        }

        [Fact]
        public void OverloadAndUnderRangeReplaceTheLevels()
        {
            using (StandInMeter meter = new StandInMeter("140.2,141.0,O,N\n12.0,14.0,N,U\n"))
            {
                BasicInstrument instrument = Connect(meter);

                Assert.True(instrument.GetSingleReading());
                // An O in the third field replaces both levels with Overload, and the display
                // shows dashes instead of a number.
                Assert.Equal("LAF,Overload,LCF,Overload", instrument.BuildLastLogReading());
                Assert.Equal("---.-", instrument.LastValueString(BasicInstrument.EStringType.DISPLAY));

                Assert.True(instrument.GetSingleReading());
                // A U in the fourth field gives UnderRange for both levels, and the maximum's
                // display string also turns to dashes.
                Assert.Equal("LAF,UnderRange,LCF,UnderRange", instrument.BuildLastLogReading());
                Assert.Equal("---.-", instrument.LastMaxValueString(BasicInstrument.EStringType.DISPLAY));
            }
        }

        [Fact]
        public void ExtractReplyTextRefusesABadChecksumOrAMissingDelimiter()
        {
            BasicInstrument instrument = new BasicInstrument();

            Assert.Equal("55.0,57.0,N,N", instrument.ExtractReplyText("<SPL(55.0,57.0,N,N)2E>"));
            // The same text with a different trailing checksum, or without its opening
            // parenthesis, yields an empty string rather than partial text.
            Assert.Equal(string.Empty, instrument.ExtractReplyText("<SPL(55.0,57.0,N,N)2F>"));
            Assert.Equal(string.Empty, instrument.ExtractReplyText("<SPL55.0,57.0,N,N)2E>"));
        }

        [Fact]
        public void LosesTheMeterWhenItStopsAndFindsItAgain()
        {
            using (StandInMeter meter = new StandInMeter("45.2,47.1,N,N\n"))
            {
                BasicInstrument instrument = Connect(meter);
                byte[] query = BasicInstrument.StringToByteArray("<SPL(?)>");

                meter.Stop();
                Assert.Null(instrument.hid.SwapReports(query));
                Assert.False(instrument.hid.hidDetected);
                Assert.False(instrument.hid.LocateHID(IntPtr.Zero));

                meter.Start();
                Assert.True(instrument.hid.LocateHID(IntPtr.Zero));
                // A successful swap always returns one whole 64-byte input report.
                Assert.Equal(64, instrument.hid.SwapReports(query).Length);
            }
        }

        [Fact]
        public void DeviceNameMatchComparesADeviceInterfaceName()
        {
            const string path = @"\\?\hid#vid_16c0&pid_05dc#meter";
            // The stored name is upper-cased, so the match below also shows that case is ignored.
            byte[] name = Encoding.Unicode.GetBytes(path.ToUpperInvariant() + "\0");
            IntPtr broadcast = Marshal.AllocHGlobal(28 + name.Length);
            try
            {
                // The header holds the size at byte 0, the device type at byte 4 and a zero at
                // byte 8. The NUL-terminated UTF-16 name goes at byte 28, where DeviceNameMatch
                // reads it.
                Marshal.WriteInt32(broadcast, 0, 28 + name.Length);
                Marshal.WriteInt32(broadcast, 4, 5);
                Marshal.WriteInt32(broadcast, 8, 0);
                Marshal.Copy(name, 0, new IntPtr(broadcast.ToInt64() + 28), name.Length);
                Message m = Message.Create(IntPtr.Zero, Hid.WM_DEVICECHANGE, new IntPtr(Hid.DEVICE_REMOVECOMPLETE), broadcast);

                Assert.True(Hid.DeviceNameMatch(m, path));
                Assert.False(Hid.DeviceNameMatch(m, path + "2"));

                // Any other device type is refused before the name is read.
                Marshal.WriteInt32(broadcast, 4, 3);
                Assert.False(Hid.DeviceNameMatch(m, path));
            }
            finally
            {
                Marshal.FreeHGlobal(broadcast);
            }
        }
    }
}
