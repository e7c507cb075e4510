using System.Drawing;
using System.Globalization;
using System.Reflection;

namespace dB24
{
  /// <summary>
  /// Access to the program's embedded resources and to the culture's number format.
  /// </summary>
  public static class Resource
  {
    /// <summary>
    /// The name is the manifest name after the "dB24" namespace, e.g. ".Resources.LedEnabled.bmp".
    /// </summary>
    public static Bitmap GetBitmap(string name)
    {
      return (new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("dB24" + name)));
    }

    /// <summary>
    /// The separator that ToString("##0.0") uses on this thread.
    /// </summary>
    public static string NumberDecimalSeparator
    {
      get { return (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator); }
    }
  } // end of public static class Resource
} // end of namespace dB24
