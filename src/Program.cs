using System;
using System.Windows.Forms;

namespace dB24
{
  static class Program
  {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
      Application.Run(new MainForm());
    }
  } // end of static class Program
} // end of namespace dB24
