using System;
using System.Windows.Forms;

namespace dB24.MessageBoxModel
{
    /// <summary>
    /// A message box with a heading above its text.
    /// </summary>
    public static class MessageBoxPlus
    {
        public static DialogResult Show(string caption, string title, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return (MessageBox.Show(title + Environment.NewLine + Environment.NewLine + text, caption, buttons, icon));
        }
    }
}
