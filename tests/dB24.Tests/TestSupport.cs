using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using dB24.IniFileModel;
using Xunit;

// The tests share dB24.ini and one table of settings.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dB24.Tests
{
    /// <summary>
    /// stubs/meter.py on a temporary path, answering with the given SPL lines in turn.
    /// </summary>
    sealed class StandInMeter : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dB24-meter-" + Guid.NewGuid().ToString("N"));
        private readonly string arguments;
        private Process process;

        public StandInMeter(string levels, string options = "")
        {
            File.WriteAllText(Path + ".levels", levels);
            string script = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(System.IO.Path.Combine(script, "stubs", "meter.py")))
                script = System.IO.Path.GetDirectoryName(script.TrimEnd('/'));
            arguments = System.IO.Path.Combine(script, "stubs", "meter.py") + " " + Path + " " + Path + ".levels " + options;
            Start();
        }

        public void Start()
        {
            process = Process.Start(new ProcessStartInfo("python3", arguments) { UseShellExecute = false });
            Assert.True(Test.PumpUntil(() => File.Exists(Path), 5000), "the stand-in meter did not start");
        }

        public void Stop()
        {
            // SIGTERM, so that the stand-in removes its link
            Process.Start("kill", process.Id.ToString()).WaitForExit();
            process.WaitForExit();
        }

        public void Dispose()
        {
            if (!process.HasExited)
                Stop();
            File.Delete(Path + ".levels");
        }
    }

    static class Test
    {
        /// <summary>
        /// Pumps the window messages until the condition holds or the time is up.
        /// </summary>
        public static bool PumpUntil(Func<bool> condition, int timeoutMS)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMS)
                    return (false);
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return (true);
        }

        public static void Pump(int ms)
        {
            PumpUntil(() => false, ms);
        }

        /// <summary>
        /// The program's main window, with dB24.ini's [usb] path set to the given device.
        /// </summary>
        public static MainForm ShowMainForm(string devicePath)
        {
            IniFile.WriteString("usb", "path", devicePath);
            IniFile.Write();
            MainForm form = new MainForm();
            form.Show();
            return (form);
        }

        public static void Close(MainForm form)
        {
            form.instrument.currentState.Recording = false;
            form.Close();
            Application.DoEvents();
        }
    }
}
