/*
 * Talks to a sound level meter over HID by sending short ASCII query commands and parsing the
 * bracketed replies into time weighting, frequency weighting, bar scale, current levels and
 * maximum levels. GetSingleReading drives one polling cycle: BuildCommand makes each query,
 * StringToByteArray and hid.SwapReports exchange it, and ByteArrayToString and ExtractReplyText
 * turn the reply back into its value text. The parsed results are kept in private fields, which
 * the string builders format for display or for a comma-separated log, picking the A or C value
 * from the last frequency weighting read. The nested CurrentState holds recording flags, the log
 * file writer and the sampling interval behind one lock, and SaveChanges persists the interval and
 * the hid settings.
 */
using System;
using System.Text;
using System.Globalization;
using System.IO;
using System.Threading;
using dB24.USB;
using dB24.IniFileModel;

namespace dB24.Instrument
{
    /// <summary>
    /// Holds the last reading from one instrument. The last* level fields and the weighting and
    /// scale fields change only inside GetSingleReading, so each value and string getter reflects
    /// the most recent successful exchange of its kind.
    /// </summary>
    public class BasicInstrument
    {
        /// <summary>
        /// These four delimiters frame both commands and replies. A query looks like
        /// &lt;NAME(?)&gt;, and ExtractReplyText reads the value between ( and ) and an optional
        /// hex checksum between ) and &gt;.
        /// </summary>
        public const string COMMAND_START = "<";
        public const string COMMAND_END = ">";
        public const string VALUE_START = "(";
        public const string VALUE_END = ")";
        public const string COMMAND_QUERY = "?";

        public const string COMMAND_TIME_WEIGHT = "TIMW";
        public const string COMMAND_FREQUENCY_WEIGHT = "FRQR";
        public const string COMMAND_SPL = "SPL";
        public const string COMMAND_SPL_MAX = "MAX";
        public const string COMMAND_BAR_SCALE = "RANGE";

        /// <summary>
        /// These are the markers expected in the third and fourth comma-separated fields of an SPL
        /// reply. GetSingleReading compares against the same letters written as literals.
        /// </summary>
        public const string OVERLOAD = "O";
        public const string UNDERRANGE = "U";
        /// <summary>
        /// Shown on the display in place of a number while the meter is under range or overloaded;
        /// see InvalidValue.
        /// </summary>
        const string INVALID_VALUE_MASK = "---.-";

        public const string FREQUENCY_WEIGHT_A = "A";
        public const string FREQUENCY_WEIGHT_C = "C";

        public const string TIME_WEIGHT_F = "F";
        public const string TIME_WEIGHT_S = "S";
        public const string TIME_WEIGHT_I = "I";

        /// <summary>
        /// A bar scale reply must equal one of these texts exactly. LastBarRange maps them to
        /// 30–100 and 60–130.
        /// </summary>
        public const string BAR_30 = "30";
        public const string BAR_60 = "60";

        public enum ECommands
        {
            TIME_WEIGHT,
            FREQUENCY_WEIGHT,
            BAR_SCALE,
            SPL,
            SPL_MAX
        };

        public enum EFrequencyWeight
        {
            A,
            C
        };

        public enum ETimeWeight
        {
            FAST,
            SLOW,
            IMPULSE
        };

        public enum EBarScale
        {
            BAR_30_100,
            BAR_60_130
        };

        public enum EStringType
        {
            DISPLAY,
            LOG
        }

        /// <summary>
        /// Lower and upper ends of the level bar. The defaults match EBarScale.BAR_30_100, and
        /// LastBarRange fills in a fresh instance on each call.
        /// </summary>
        public class BarRange
        {
            public double min = 30.0f;
            public double max = 100.0f;

            public BarRange()
            {
            }

        };

        /// <summary>
        /// Values from the last SPL and MAX replies that parsed. They start at 0 and keep their old
        /// values when an exchange fails.
        /// </summary>
        private double lastAValue = 0.0f;
        private double lastCValue = 0.0f;
        private double lastAMaxValue = 0.0f;
        private double lastCMaxValue = 0.0f;

        private bool lastOverload = false;
        /// <summary>
        /// Starts true so that, before the first good SPL reply, every value string reports under
        /// range instead of showing 0.0.
        /// </summary>
        private bool lastUnderRange = true;

        private ETimeWeight timeWeight = ETimeWeight.FAST;
        private EFrequencyWeight frequencyWeight = EFrequencyWeight.A;
        private EBarScale barScale = EBarScale.BAR_30_100;

        /// <summary>
        /// Peak of the selected-weighting level within a rolling window, together with the time it
        /// was last replaced; see the Max5Sec setter.
        /// </summary>
        private double max5Sec = 0.0;
        private DateTime max5SecTime = DateTime.MinValue;

        /// <summary>
        /// hid performs the device exchange. A null reply from SwapReports is treated as a failed
        /// exchange by GetSingleReading.
        /// </summary>
        public Hid hid = new Hid();

        public CurrentState currentState = new CurrentState();

        public BasicInstrument()
        {
        }

        public string InvalidValue
        {
            // For example, with a comma as separator the mask becomes "---,-".
            get { return (INVALID_VALUE_MASK.Replace(".", Resource.NumberDecimalSeparator)); }
        }

        public double Max5Sec
        {
            get { return (max5Sec); }
            // The setter keeps a peak rather than storing every value: a value replaces the stored
            // one only if it is larger or if 5 seconds have passed since the stored one was set.
            // For example, 70 at t=0 is kept, 65 at t=2 is ignored, and 65 at t=6 replaces 70
            // because the window has run out. Because max5SecTime starts at DateTime.MinValue, the
            // first assignment is always taken.
            set 
            {
                DateTime now = DateTime.Now;
                bool overdue = false;

                if ((now - max5SecTime) >= new TimeSpan(0, 0, 5))
                    overdue = true;

                if ((value > max5Sec) || overdue)
                {
                    max5Sec = value;

                    max5SecTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Returns the A or C value string according to the frequency weighting read in the last
        /// cycle, so the shown value follows the meter's own setting. LastValue and
        /// LastMaxValueString choose in the same way.
        /// </summary>
        public string LastValueString(EStringType stringType)
        {
            string strWork = LastAValueString(stringType);
            switch (frequencyWeight)
            {
                case EFrequencyWeight.A:
                    strWork = LastAValueString(stringType);
                    break;
                case EFrequencyWeight.C:
                    strWork = LastCValueString(stringType);
                    break;
            }

            return (strWork);
        }

        public double LastValue
        {
            get
            {
                double valWork = LastAValue;
                switch (frequencyWeight)
                {
                    case EFrequencyWeight.A:
                        valWork = LastAValue;
                        break;
                    case EFrequencyWeight.C:
                        valWork = LastCValue;
                        break;
                }

                return (valWork);
            }
        }

        public string LastMaxValueString(EStringType stringType)
        {
            string strWork = LastAMaxValueString(stringType);
            switch (frequencyWeight)
            {
                case EFrequencyWeight.A:
                    strWork = LastAMaxValueString(stringType);
                    break;
                case EFrequencyWeight.C:
                    strWork = LastCMaxValueString(stringType);
                    break;
            }

            return (strWork);
        }

        public string LastAValueString(EStringType stringType)
        {
            // Under range is checked before overload, so if a reply sets both flags the strings
            // report under range.
            if (lastUnderRange)
                return (LastUnderRangeString(stringType));

            if (lastOverload)
                return(LastOverloadString(stringType));

            // The "##0.0" format always shows one decimal and at least one integer digit, for
            // example 45.25 becomes "45.3" and 0.04 becomes "0.0". The display uses the current
            // culture's decimal separator, the same one that InvalidValue takes from Resource. The
            // log always uses ".", because its fields are separated by ",".
            return (lastAValue.ToString("##0.0", NumberFormatFor(stringType)));
        }

        /// <summary>
        /// Log lines use the fixed invariant format, while the screen uses the user's culture.
        /// </summary>
        private static IFormatProvider NumberFormatFor(EStringType stringType)
        {
            return ((stringType == EStringType.LOG) ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture);
        }

        public double LastAValue
        {
            get { return (lastAValue); }
        }

        public string LastCValueString(EStringType stringType)
        {
            if (lastUnderRange)
                return (LastUnderRangeString(stringType));

            if (lastOverload)
                return (LastOverloadString(stringType));

            return (lastCValue.ToString("##0.0", NumberFormatFor(stringType)));
        }

        public double LastCValue
        {
            get { return (lastCValue); }
        }


        public string LastAMaxValueString(EStringType stringType)
        {
            if (lastUnderRange)
                return (LastUnderRangeString(stringType));

            if (lastOverload)
                return (LastOverloadString(stringType));

            return (lastAMaxValue.ToString("##0.0", NumberFormatFor(stringType)));
        }

        public double LastAMaxValue
        {
            get { return (lastAMaxValue); }
        }

        public string LastCMaxValueString(EStringType stringType)
        {
            if (lastUnderRange)
                return (LastUnderRangeString(stringType));

            if (lastOverload)
                return (LastOverloadString(stringType));

            return (lastCMaxValue.ToString("##0.0", NumberFormatFor(stringType)));
        }

        public double LastCMaxValue
        {
            get { return (lastCMaxValue); }
        }

        /// <summary>
        /// Returns "N" when the overload flag is clear. The value string methods call it only after
        /// the flag is set, so from there callers get either the display mask or "Overload".
        /// </summary>
        public string LastOverloadString(EStringType stringType)
        {
            string outString = "N";

            if (lastOverload)
            {
                switch (stringType)
                {
                    case EStringType.DISPLAY:
                        outString = InvalidValue;
                        break;
                    case EStringType.LOG:
                        outString = "Overload";
                        break;
                }
            }
            return (outString);
        }
        /// <summary>
        /// Follows the same pattern as LastOverloadString, giving "UnderRange" for the log.
        /// </summary>
        public string LastUnderRangeString(EStringType stringType)
        {
            string outString = "N";

            if (lastUnderRange)
            {
                switch (stringType)
                {
                    case EStringType.DISPLAY:
                        outString = InvalidValue;
                        break;
                    case EStringType.LOG:
                        outString = "UnderRange";
                        break;
                }
            }
            return (outString);
        }

        /// <summary>
        /// Maps the stored time weighting to the single letter the meter uses, F, S or I.
        /// BuildLastLogReading appends this letter to its LA and LC labels.
        /// </summary>
        public string LastTimeWeightString
        {
            get
            {
                string strWork = TIME_WEIGHT_F;
                switch (timeWeight)
                {
                    case ETimeWeight.FAST:
                        strWork = TIME_WEIGHT_F;
                        break;
                    case ETimeWeight.SLOW:
                        strWork = TIME_WEIGHT_S;
                        break;
                    case ETimeWeight.IMPULSE:
                        strWork = TIME_WEIGHT_I;
                        break;
                }
                return (strWork);
            }
        }

        public string LastFrequencyWeightString
        {
            get
            {
                string strWork = FREQUENCY_WEIGHT_A;
                switch (frequencyWeight)
                {
                    case EFrequencyWeight.A:
                        strWork = FREQUENCY_WEIGHT_A;
                        break;
                    case EFrequencyWeight.C:
                        strWork = FREQUENCY_WEIGHT_C;
                        break;
                }
                return (strWork);
            }
        }

        /// <summary>
        /// Returns a new BarRange on each call, so callers may change it without affecting the
        /// instrument.
        /// </summary>
        public BarRange LastBarRange
        {
            get
            {
                BarRange barRange = new BarRange();
                switch (barScale)
                {
                    case EBarScale.BAR_30_100:
                        barRange.min = 30.0;
                        barRange.max = 100.0;
                        break;
                    case EBarScale.BAR_60_130:
                        barRange.min = 60.0;
                        barRange.max = 130.0;
                        break;

                }

                return(barRange);
            }
        }

        /// <summary>
        /// Persists the settings of the hid object and then those of the recording state.
        /// </summary>
        public void SaveChanges()
        {
            hid.SaveChanges();
            currentState.SaveChanges();
        }

        /// <summary>
        /// Runs five exchanges in a fixed order: time weighting, frequency weighting, bar scale,
        /// current levels, then maximum levels. A failed exchange clears the result but does not
        /// stop the cycle, so later queries still run and any fields they parse are still updated.
        /// A false result therefore means at least one query failed, not that nothing changed.
        /// InReportCycle is set at the start and cleared just before returning.
        /// </summary>
        public bool GetSingleReading()
        {
            string strWork;
            string strCommand;
            byte[] rptCommand;
            byte[] rptReply;
            string[] words;
            double valueA, valueC, valueAMax, valueCMax;
            bool overload, underRange;
            bool bRtn = true;

            currentState.InReportCycle = true;

            strCommand = BuildCommand(ECommands.TIME_WEIGHT);
            rptCommand = StringToByteArray(strCommand);
            rptReply = hid.SwapReports(rptCommand);
            if (rptReply != null)
            {
                strWork = ByteArrayToString(rptReply);
                strWork = ExtractReplyText(strWork);
                if (strWork.Length > 0)
                {
                    switch (strWork[0])
                    {
                        case 'F':
                            timeWeight = ETimeWeight.FAST;
                            break;
                        case 'S':
                            timeWeight = ETimeWeight.SLOW;
                            break;
                        case 'I':
                            timeWeight = ETimeWeight.IMPULSE;
                            break;
                        default:
                            bRtn = false;
                            break;
                    }
                }
                else
                {
                    bRtn = false;
                }
            }
            else
            {
                bRtn = false;
            }


            // Frequency weighting is read before the SPL query, so the Max5Sec update below
            // follows the weighting in force for this cycle.
            strCommand = BuildCommand(ECommands.FREQUENCY_WEIGHT);
            rptCommand = StringToByteArray(strCommand);
            rptReply = hid.SwapReports(rptCommand);
            if (rptReply != null)
            {
                strWork = ByteArrayToString(rptReply);
                strWork = ExtractReplyText(strWork);
                if (strWork.Length > 0)
                {
                    switch (strWork[0])
                    {
                        case 'A':
                            frequencyWeight = EFrequencyWeight.A;
                            break;
                        case 'C':
                            frequencyWeight = EFrequencyWeight.C;
                            break;
                        default:
                            bRtn = false;
                            break;
                    }
                }
                else
                {
                    bRtn = false;
                }
            }
            else
            {
                bRtn = false;
            }



            // A non-empty reply other than "30" or "60" leaves barScale unchanged without failing
            // the cycle. Only an empty or missing reply fails it.
            strCommand = BuildCommand(ECommands.BAR_SCALE);
            rptCommand = StringToByteArray(strCommand);
            rptReply = hid.SwapReports(rptCommand);
            if (rptReply != null)
            {
                strWork = ByteArrayToString(rptReply);
                strWork = ExtractReplyText(strWork);
                if (strWork.Length > 0)
                {
                    if (strWork == BAR_30)
                    {
                        barScale = EBarScale.BAR_30_100;
                    }

                    if (strWork == BAR_60)
                    {
                        barScale = EBarScale.BAR_60_130;
                    }
                }
                else
                {
                    bRtn = false;
                }
            }
            else
            {
                bRtn = false;
            }


            // The SPL reply needs at least four comma-separated fields: A level, C level, overload
            // flag and under range flag. In the flag fields, any text other than "O" or "U" counts
            // as false, and any fields after the fourth are ignored.
            strCommand = BuildCommand(ECommands.SPL);
            rptCommand = StringToByteArray(strCommand);
            rptReply = hid.SwapReports(rptCommand);
            if (rptReply != null)
            {
                strWork = ByteArrayToString(rptReply);
                strWork = ExtractReplyText(strWork);
                words = strWork.Split(',');
                if (words.Length >= 4)
                {
                    try
                    {
                        // ParseDoubleValue returns 0.0 instead of throwing on text it can't parse,
                        // so a malformed level is stored as 0.0 and still counts as success.
                        valueA = ParseDoubleValue(words[0]);
                        valueC = ParseDoubleValue(words[1]);
                        overload = (words[2] == "O");
                        underRange = (words[3] == "U");

                        // All four fields are assigned together after parsing, so a reply with
                        // fewer than four fields leaves the previous levels and both flags
                        // untouched.
                        lastAValue = valueA;
                        lastCValue = valueC;
                        lastOverload = overload;
                        lastUnderRange = underRange;

                        // Max5Sec follows the level of the current frequency weighting, A or C.
                        switch (frequencyWeight)
                        {
                            case EFrequencyWeight.A:
                                Max5Sec = valueA;
                                break;
                            case EFrequencyWeight.C:
                                Max5Sec = valueC;
                                break;
                        }
                    }
                    catch (Exception)
                    {
                        bRtn = false;
                    }
                }
                else
                {
                    bRtn = false;
                }
            }
            else
            {
                bRtn = false;
            }


            // Only the first two fields of the MAX reply are used, but at least four must be
            // present for it to be accepted. The overload and under range flags come from the SPL
            // reply alone.
            strCommand = BuildCommand(ECommands.SPL_MAX);
            rptCommand = StringToByteArray(strCommand);
            rptReply = hid.SwapReports(rptCommand);
            if (rptReply != null)
            {
                strWork = ByteArrayToString(rptReply);
                strWork = ExtractReplyText(strWork);
                words = strWork.Split(',');
                if (words.Length >= 4)
                {
                    try
                    {
                        valueAMax = ParseDoubleValue(words[0]);
                        valueCMax = ParseDoubleValue(words[1]);

                        lastAMaxValue = valueAMax;
                        lastCMaxValue = valueCMax;
                    }
                    catch (Exception)
                    {
                        bRtn = false;
                    }
                }
                else
                {
                    bRtn = false;
                }
            }
            else
            {
                bRtn = false;
            }

            currentState.InReportCycle = false;

            return (bRtn);
        }
        /// <summary>
        /// Parses meter text, which uses "." for decimals, regardless of the user's culture.
        /// Cloning gives a writable copy, since a culture's NumberFormat may be read-only. Null or
        /// unparsable text gives 0.0; for example "45.2" gives 45.2 and "abc" gives 0.0.
        /// </summary>
        public double ParseDoubleValue(string text)
        {
            double val;

            if (text == null)
                return (0.0);

            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;
            NumberFormatInfo nf = (NumberFormatInfo)ci.NumberFormat.Clone();

            nf.NumberDecimalSeparator = ".";
            nf.NumberGroupSeparator = ",";

            try
            {
                val = double.Parse(text, nf);
            }
            catch (Exception)
            {
                val = 0.0;
            }

            return (val);
        }

        /// <summary>
        /// Joins the log strings of the A level, C level, A maximum and C maximum, for example
        /// "45.3,50.1,60.2,62.0". While under range, each field reads "UnderRange".
        /// </summary>
        public string BuildLastReading()
        {
            string[] values =
            {
                LastAValueString(BasicInstrument.EStringType.LOG),
                LastCValueString(BasicInstrument.EStringType.LOG),
                LastAMaxValueString(BasicInstrument.EStringType.LOG),
                LastCMaxValueString(BasicInstrument.EStringType.LOG),                
            };

            string outString = String.Join(",", values);

            return (outString);
        }

        /// <summary>
        /// Writes label and value pairs that include the time weighting letter, for example
        /// "LAF,45.3,LCF,50.1" under fast weighting.
        /// </summary>
        public string BuildLastLogReading()
        {
            string strLA = "LA" + LastTimeWeightString;
            string strLC = "LC" + LastTimeWeightString;

            string[] values = new string[4];

            values[0] = strLA;
            values[1] = LastAValueString(BasicInstrument.EStringType.LOG);
            values[2] = strLC;
            values[3] = LastCValueString(BasicInstrument.EStringType.LOG);

            string outString = String.Join(",", values);

            return (outString);
        }

        /// <summary>
        /// Every query in GetSingleReading goes through this overload, so commandData is null and
        /// each command ends in the "?" query marker.
        /// </summary>
        private string BuildCommand(ECommands commandID)
        {
            return (BuildCommand(commandID, null));
        }

        /// <summary>
        /// For TIME_WEIGHT with null data, the result is "&lt;TIMW(?)&gt;". An ECommands value with
        /// no case leaves cmd empty, and the closing ")&gt;" is added only when cmd is non-empty,
        /// so such a value returns an empty string.
        /// </summary>
        private string BuildCommand(ECommands commandID, string commandData)
        {
            string cmd = string.Empty;

            switch (commandID)
            {
                case ECommands.TIME_WEIGHT:
                    cmd = COMMAND_START + COMMAND_TIME_WEIGHT + VALUE_START;
                    if (commandData == null)
                        cmd += COMMAND_QUERY;
                    break;
                case ECommands.FREQUENCY_WEIGHT:
                    cmd = COMMAND_START + COMMAND_FREQUENCY_WEIGHT + VALUE_START;
                    if (commandData == null)
                        cmd += COMMAND_QUERY;
                    break;
                case ECommands.BAR_SCALE:
                    cmd = COMMAND_START + COMMAND_BAR_SCALE + VALUE_START;
                    if (commandData == null)
                        cmd += COMMAND_QUERY;
                    break;
                case ECommands.SPL:
                    cmd = COMMAND_START + COMMAND_SPL + VALUE_START;
                    if (commandData == null)
                        cmd += COMMAND_QUERY;
                    break;
                case ECommands.SPL_MAX:
                    cmd = COMMAND_START + COMMAND_SPL_MAX + VALUE_START;
                    if (commandData == null)
                        cmd += COMMAND_QUERY;
                    break;
            }

            if (cmd.Length > 0)
            {
                cmd += VALUE_END;
                cmd += COMMAND_END;
            }

            return (cmd);
        }

        /// <summary>
        /// ASCII encoding turns each character into one byte, and characters outside ASCII become
        /// "?".
        /// </summary>
        public static byte[] StringToByteArray(string str)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetBytes(str);
        }

        /// <summary>
        /// Trailing NUL characters are trimmed, so zero bytes after the reply text do not become
        /// part of it.
        /// </summary>
        public static string ByteArrayToString(byte[] bytes)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            string strWork = encoding.GetString(bytes);
            return (strWork.TrimEnd('\0'));
        }

        /// <summary>
        /// Returns the text between the first "(" and the first ")" of a reply. It returns an empty
        /// string if the reply is null, lacks any of the four delimiters, has a wrong checksum, or
        /// causes any exception. For example, "&lt;TIMW(F)&gt;" gives "F", with no checksum to
        /// test.
        /// </summary>
        public string ExtractReplyText(string inText)
        {
            string retText = string.Empty;

            if (inText == null)
                return (string.Empty);

            try
            {
                int iStart = inText.IndexOf(COMMAND_START);
                int iEnd = inText.IndexOf(COMMAND_END);
                int iValueStart = inText.IndexOf(VALUE_START);
                int iValueEnd = inText.IndexOf(VALUE_END);

                if ((iStart < 0) | (iEnd < 0) | (iValueStart < 0) | (iValueEnd < 0))
                {
                    return (string.Empty);
                }

                // If the delimiters appear out of order, a negative length makes Substring throw,
                // and the catch returns an empty string.
                retText = inText.Substring(iValueStart + 1, iValueEnd - iValueStart - 1);
                string checkSum = inText.Substring(iValueEnd + 1, iEnd - iValueEnd - 1);

                // The checksum is optional, and nothing between ")" and ">" skips the test.
                // Otherwise, the character codes from the first character of the string through
                // ")" are summed and reduced to the low byte, and the hex text must equal that
                // byte; for example, a sum of 0x1A3 becomes 0xA3 and matches "A3". Text that isn't
                // hex makes int.Parse throw, which the catch turns into an empty reply.
                if (checkSum.Length > 0)
                {
                    int calcSum = 0;
                    for (int i = 0; i <= iValueEnd; i++)
                    {
                        calcSum += System.Convert.ToInt32(inText[i]);
                    }
                    calcSum &= 0xFF;

                    int validNum = int.Parse(checkSum, System.Globalization.NumberStyles.HexNumber);
                    if ((calcSum - validNum) != 0)
                    {
                        // bad check sum
                        return string.Empty;
                    }
                }
            }
            catch (Exception)
            {
                return (string.Empty);
            }

            return (retText);
        }


        /// <summary>
        /// Shared recording state. Each property reads and writes its field under one lock object,
        /// so it may be used from more than one thread.
        /// </summary>
        public class CurrentState
        {
            public const int DEFAULT_INTERVAL_MS = 1000;

            private bool recording = false;
            private bool paused = false;
            private bool inReportCycle = false;

            private StreamWriter writer = null;

            private object locker = new object();
            private string filePath = string.Empty;
            private DateTime lastTime = DateTime.MinValue;
            private int intervalMS = DEFAULT_INTERVAL_MS;

            /// <summary>
            /// Reads intervalMS from the recording section of the ini file. Only a positive value
            /// replaces the 1000 ms default, so 0 or a negative setting keeps 1000.
            /// </summary>
            public CurrentState()
            {
                int value = IniFile.ReadInt("recording", "intervalMS", DEFAULT_INTERVAL_MS);
                if (value > 0)
                {
                    intervalMS = value;
                }
            }

            /// <summary>
            /// Closes a writer that is still open when the object is finalized.
            /// </summary>
            ~CurrentState()
            {
                if (writer != null)
                {
                    writer.Close();
                    writer = null;
                }
            }

            /// <summary>
            /// Writes the current interval back under the same section and key the constructor
            /// reads, so the next start picks it up.
            /// </summary>
            public void SaveChanges()
            {
                IniFile.WriteInt("recording", "intervalMS", intervalMS);
            }

            public bool Recording
            {
                get
                {
                    bool recording_;
                    lock (locker) { recording_ = recording; }
                    return (recording_);
                }
                // Setting this to true opens FilePath and overwrites it. If the path is empty or
                // invalid, the constructor throws and recording stays as it was. Setting it to true
                // again while a writer is open keeps the current file. Setting it to false closes
                // the file and ends a pause, so the next recording starts unpaused.
                set
                {
                    lock (locker)
                    {
                        if (value == true)
                        {
                            if (writer == null)
                            {
                                writer = new StreamWriter(filePath, false);
                            }
                        }
                        else
                        {
                            paused = false;
                            if (writer != null)
                            {
                                writer.Close();
                                writer = null;
                            }
                        }
                        recording = value;
                    }
                }
            }

            /// <summary>
            /// Paused is only stored here; WriteReading itself does not consult it.
            /// </summary>
            public bool Paused
            {
                get
                {
                    bool paused_;
                    lock (locker) { paused_ = paused; }
                    return (paused_);
                }
                set
                {
                    lock (locker)
                    {
                        paused = value;
                    }
                }
            }

            public bool InReportCycle
            {
                get
                {
                    bool inReportCycle_;
                    lock (locker) { inReportCycle_ = inReportCycle; }
                    return (inReportCycle_);
                }
                set
                {
                    lock (locker)
                    {
                        inReportCycle = value;
                    }
                }
            }

            /// <summary>
            /// Changing FilePath while recording does not reopen the writer. The new path is used
            /// the next time Recording goes from false to true.
            /// </summary>
            public string FilePath
            {
                get
                {
                    string filePath_;
                    lock (locker) { filePath_ = filePath; }
                    return (filePath_);
                }
                set
                {
                    lock (locker)
                    {
                        filePath = value;
                    }
                }
            }

            public DateTime LastTime
            {
                get
                {
                    DateTime lastTime_;
                    lock (locker) { lastTime_ = lastTime; }
                    return (lastTime_);
                }
                set
                {
                    lock (locker)
                    {
                        lastTime = value;
                    }
                }
            }

            /// <summary>
            /// Values set here are stored as given and saved by SaveChanges.
            /// </summary>
            public int IntervalMS
            {
                get
                {
                    int intervalMS_;
                    lock (locker) { intervalMS_ = intervalMS; }
                    return (intervalMS_);
                }
                set
                {
                    lock (locker)
                    {
                        intervalMS = value;
                    }
                }
            }

            /// <summary>
            /// This writes under the same lock that the Recording setter takes to close and null the
            /// writer, so stopping on another thread can't close it mid-write. Flushing after each
            /// line keeps the file current if the program stops.
            /// </summary>
            public bool WriteReading(string reading)
            {
                lock (locker)
                {
                    // Returns false when no file is open, that is, when recording has not been
                    // started or has been stopped.
                    if (writer == null)
                        return (false);

                    writer.WriteLine(reading);
                    writer.Flush();
                }

                return (true);
            }


        }
    }
}
