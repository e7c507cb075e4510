/*
 * A dialog that copies the instrument's device path and recording interval into a text box and a
 * numeric box. It writes them back to the MainForm's instrument only when OK is clicked, while
 * Cancel just closes with DialogResult.Cancel. Only in-memory values change here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using dB24.Resources;

namespace dB24.OptionFormModel
{
    /// <summary>
    /// The settings that BasicInstrument.SaveChanges keeps: the meter's device path and the
    /// recording interval. OK applies them; Cancel changes nothing.
    /// </summary>
    public class OptionForm : Form
    {
        private MainForm mainForm;
        private TextBox pathBox = new TextBox();
        private NumericUpDown intervalBox = new NumericUpDown();

        public OptionForm(MainForm form)
        {
            mainForm = form;

            Text = SRGeneral.Options;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 130);

            Label pathLabel = new Label();
            pathLabel.Text = SRGeneral.DevicePath;
            pathLabel.SetBounds(12, 15, 150, 20);
            pathBox.SetBounds(170, 12, 178, 20);
            pathBox.Text = form.instrument.hid.hidPath;

            Label intervalLabel = new Label();
            intervalLabel.Text = SRGeneral.RecordingIntervalMS;
            intervalLabel.SetBounds(12, 50, 150, 20);
            intervalBox.SetBounds(170, 47, 100, 20);
            intervalBox.Minimum = 1;
            // The lower limit keeps the interval at 1 ms or more. The upper limit of int.MaxValue
            // keeps the cast back to int in okButton_Click from overflowing.
            intervalBox.Maximum = int.MaxValue;
            // NumericUpDown throws when Value falls outside Minimum..Maximum, so the current
            // IntervalMS must already be at least 1.
            intervalBox.Value = form.instrument.currentState.IntervalMS;

            Button okButton = new Button();
            okButton.Text = SRGeneral.OK;
            okButton.SetBounds(192, 92, 75, 25);
            okButton.DialogResult = DialogResult.OK;
            okButton.Click += new EventHandler(okButton_Click);

            Button cancelButton = new Button();
            cancelButton.Text = SRGeneral.Cancel;
            cancelButton.SetBounds(273, 92, 75, 25);
            cancelButton.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { pathLabel, pathBox, intervalLabel, intervalBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // A new path is opened by the USB thread on its next pass.
            if (pathBox.Text != mainForm.instrument.hid.hidPath)
            {
                // Only a changed path resets detection; an unchanged path leaves the open
                // connection alone.
                mainForm.instrument.hid.hidPath = pathBox.Text;
                // With hidDetected false, SwapReports returns null until LocateHID opens the new
                // path.
                mainForm.instrument.hid.hidDetected = false;
            }
            mainForm.instrument.currentState.IntervalMS = (int)intervalBox.Value;
        }
    }
}
