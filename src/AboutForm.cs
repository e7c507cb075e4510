/*
 * Builds a fixed, centred dialog that shows the running assembly's name and version above a single
 * OK button. It only lays out controls and keeps no state of its own.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using dB24.Resources;

namespace dB24
{
  /// <summary>
  /// The program's name and version.
  /// </summary>
  public class AboutForm : Form
  {
    #region Constructors

    public AboutForm()
    {
      AssemblyName name = Assembly.GetExecutingAssembly().GetName();

      this.Text = SRGeneral.About;
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.ClientSize = new Size(260, 110);

      Label label = new Label();
      label.Text = name.Name + Environment.NewLine + name.Version;
      label.TextAlign = ContentAlignment.MiddleCenter;
      label.SetBounds(12, 12, 236, 50);

      Button okButton = new Button();
      okButton.Text = SRGeneral.OK;
      okButton.SetBounds(92, 72, 75, 25);
      okButton.DialogResult = DialogResult.OK;

      this.Controls.AddRange(new Control[] { label, okButton });
      // The one button is both the accept and the cancel button, so Enter and Escape each close
      // the dialog with DialogResult.OK.
      this.AcceptButton = okButton;
      this.CancelButton = okButton;
    }

    #endregion
  } // end of public class AboutForm
} // end of namespace dB24
