using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using dB24.IniFileModel;

namespace dB24.USB
{
    /// <summary>
    /// The link to the meter, a USB HID device. On Linux its node is /dev/hidrawN, which is read
    /// and written as a file: one exchange writes one output report and reads one input report.
    /// </summary>
    public class Hid
    {
        public const int WM_DEVICECHANGE = 0x0219;
        public const int DEVICE_ARRIVAL = 0x8000;
        public const int DEVICE_REMOVECOMPLETE = 0x8004;

        private const string DEFAULT_PATH = "/dev/hidraw0";
        private const int REPORT_SIZE = 64;
        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private const int DEVICE_NAME_OFFSET = 28;

        public string hidPath;
        public bool hidDetected = false;

        private FileStream device = null;
        private object locker = new object();

        public Hid()
        {
            hidPath = IniFile.ReadString("usb", "path", DEFAULT_PATH);
        }

        public void SaveChanges()
        {
            IniFile.WriteString("usb", "path", hidPath);
        }

        /// <summary>
        /// Opens hidPath afresh. Linux sends no window notices, so the handle is not used.
        /// </summary>
        public bool LocateHID(IntPtr handle)
        {
            lock (locker)
            {
                Close();
                try
                {
                    // A buffer of 1 byte: Mono's buffered FileStream, opened ReadWrite on a device
                    // that can't seek, writes the bytes it has read back to the device.
                    device = new FileStream(hidPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
                    hidDetected = true;
                }
                catch (Exception)
                {
                    hidDetected = false;
                }
                return (hidDetected);
            }
        }

        /// <summary>
        /// Writes the command as one output report (report id 0, then the command padded with
        /// zeros) and returns the input report that answers it, or null when there is no device.
        /// </summary>
        public byte[] SwapReports(byte[] command)
        {
            lock (locker)
            {
                if (!hidDetected)
                    return (null);

                byte[] report = new byte[REPORT_SIZE + 1];
                Array.Copy(command, 0, report, 1, Math.Min(command.Length, REPORT_SIZE));
                byte[] reply = new byte[REPORT_SIZE];
                try
                {
                    device.Write(report, 0, report.Length);
                    device.Flush();

                    int count = 0;
                    while (count < REPORT_SIZE)
                    {
                        int read = device.Read(reply, count, REPORT_SIZE - count);
                        if (read <= 0)
                            throw new IOException("The device closed.");
                        count += read;
                    }
                }
                catch (Exception)
                {
                    // The USB thread looks for the device again on its next pass.
                    Close();
                    return (null);
                }
                return (reply);
            }
        }

        /// <summary>
        /// For a WM_DEVICECHANGE message, LParam points to a DEV_BROADCAST_HDR; a device interface
        /// (DEV_BROADCAST_DEVICEINTERFACE) has its UTF-16 name at byte 28.
        /// </summary>
        public static bool DeviceNameMatch(Message m, string path)
        {
            if (Marshal.ReadInt32(m.LParam, 4) != DBT_DEVTYP_DEVICEINTERFACE)
                return (false);

            string name = Marshal.PtrToStringUni(new IntPtr(m.LParam.ToInt64() + DEVICE_NAME_OFFSET));
            return (string.Equals(name, path, StringComparison.OrdinalIgnoreCase));
        }

        private void Close()
        {
            if (device != null)
            {
                try
                {
                    device.Dispose();
                }
                catch (Exception)
                {
                    // the device is gone already
                }
                device = null;
            }
            hidDetected = false;
        }
    }
}
