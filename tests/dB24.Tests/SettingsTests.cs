/*
 * Checks settings kept in IniFile's shared static table: a flushed value survives a reload,
 * ReadInt falls back on bad or missing entries, and CurrentState takes its interval from the
 * table.
 */
using dB24.IniFileModel;
using dB24.Instrument;
using Xunit;

namespace dB24.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void IniFileKeepsAValueThroughWriteAndLoad()
        {
            IniFile.WriteString("recording", "folder", "/tmp/levels");
            IniFile.Write();
            // This unsaved change must be lost when the file is reloaded.
            IniFile.WriteString("recording", "folder", "changed");

            // The test expects construction to reread dB24.ini and replace the table.
            new IniFile();

            Assert.Equal("/tmp/levels", IniFile.ReadString("recording", "folder", "default"));
        }

        [Fact]
        public void ReadIntGivesTheDefaultForAMissingKeyOrText()
        {
            // Text that cannot parse as an integer, so the default 7 applies.
            IniFile.WriteString("recording", "intervalMS", "fast");

            Assert.Equal(7, IniFile.ReadInt("recording", "intervalMS", 7));
            Assert.Equal(7, IniFile.ReadInt("recording", "missing", 7));
        }

        [Fact]
        public void CurrentStateKeepsItsDefaultIntervalForZero()
        {
            IniFile.WriteInt("recording", "intervalMS", 0);
            Assert.Equal(BasicInstrument.CurrentState.DEFAULT_INTERVAL_MS, new BasicInstrument.CurrentState().IntervalMS);

            IniFile.WriteInt("recording", "intervalMS", 250);
            Assert.Equal(250, new BasicInstrument.CurrentState().IntervalMS);
        }
    }
}
