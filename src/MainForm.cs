/*
 * Runs a borderless, skinned instrument window that finds a USB HID device, polls it on a
 * background thread and can log its readings to a file. The constructor loads the bitmaps, locates
 * the device and starts two worker threads. A 200 ms UI timer then steps the LCD through its
 * start-up screens and flashes the LED while recording. The left button starts or stops recording
 * and the right button pauses or resumes it. The USB thread reads the instrument each pass, writes
 * a timestamped row while recording and not paused, and repaints the LCD. The `instrument` object
 * is shared by the UI thread and the USB thread, and closing saves it before both threads are
 * stopped.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using dB24.IniFileModel;
using dB24.Instrument;
using dB24.MessageBoxModel;
using dB24.OptionFormModel;
using dB24.USB;
using dB24.Resources;
using System.IO;

namespace dB24
{
  public partial class MainForm : Form
  {
    #region Fields

    /// <summary>
    /// The constructor assigns this to timer.Interval, and timer_Tick turns tick counts into
    /// milliseconds by multiplying by it. For example, 3 ticks × 200 = 600 reaches the power-on
    /// delay.
    /// </summary>
    private const int DEFAULT_TIMER_INTERVAL_MS = 200; // MUST match timer interval
    /// <summary>
    /// Flash lengths are counted in timer ticks. The LED stays on for 1 tick (200 ms) and off for 4
    /// ticks (800 ms), which gives one flash per second while recording.
    /// </summary>
    private const int DEFAULT_FLASH_ON = 1;
    private const int DEFAULT_FLASH_OFF = 4;
    private const int DEFAULT_POWER_ON_DELAY_MS = 600;
    private const int DEFAULT_SIGN_ON_DELAY_MS = 1200;
    /// <summary>
    /// Ticks left before the LED toggles next; leftButton_Click sets it to the on count when
    /// recording starts.
    /// </summary>
    private int currentFlash = 0;
    /// <summary>
    /// Ticks since the current start-up screen appeared. It is reset only on the switch from BLANK
    /// to SIGN_ON.
    /// </summary>
    private int timerTickCount = 0;
    /// <summary>
    /// Holds the negated click point within the form, so adding it to the screen cursor position
    /// gives the form's new location.
    /// </summary>
    private Point mouseOffset;    // for moving the form

    // thread for reading instrument
    private class UsbThreadData
    {
      private bool threadStop = false; 
      private bool threadStopped = false; 
      /// <summary>
      /// One lock guards all three values, so a write made on the UI thread is seen by the worker
      /// thread.
      /// </summary>
      private object locker = new Object();
      /// <summary>
      /// Poll period of the USB thread in milliseconds; 0 makes the thread wait for a signal with
      /// no timeout.
      /// </summary>
      private int waitMS = 250;

      public UsbThreadData() { }

      /// <summary>
      /// Set by KillUsbThread and checked by the worker right after each wait.
      /// </summary>
      public bool ThreadStop
      {
        get { lock (locker) { return threadStop; } }
        set { lock (locker) { threadStop = value; } }
      }

      /// <summary>
      /// Set in the worker's finally block once its loop has ended, whether by stop request or
      /// abort.
      /// </summary>
      public bool ThreadStopped
      {
        get { lock (locker) { return threadStopped; } }
        set { lock (locker) { threadStopped = value; } }
      }

      public int WaitMS
      {
        get { lock (locker) { return waitMS; } }
        set { lock (locker) { waitMS = value; } }
      }
    }; // end of private class UsbThreadData
    private UsbThreadData usbThreadData = new UsbThreadData();
    private Thread usbThread;
    /// <summary>
    /// Setting this wakes the USB thread before its WaitMS timeout runs out. CreateUsbThread
    /// replaces it before starting the thread.
    /// </summary>
    private ManualResetEvent usbThreadEvent = new ManualResetEvent(false);

    // thread for drawing lcd screens
    private class DisplayThreadData
    {
      private bool threadStop = false;
      private bool threadStopped = false;
      private object locker = new Object();
      /// <summary>
      /// The display thread wakes every 10 ms unless it is signalled sooner.
      /// </summary>
      private int waitMS = 10;

      public DisplayThreadData() { }

      public bool ThreadStop
      {
        get { lock (locker) { return threadStop; } }
        set { lock (locker) { threadStop = value; } }
      }

      public bool ThreadStopped
      {
        get { lock (locker) { return threadStopped; } }
        set { lock (locker) { threadStopped = value; } }
      }

      public int WaitMS
      {
        get { lock (locker) { return waitMS; } }
        set { lock (locker) { waitMS = value; } }
      }
    }; // end of private class DisplayThreadData
    private DisplayThreadData displayThreadData = new DisplayThreadData();
    private Thread displayThread;
    /// <summary>
    /// Replaced in CreateDisplayThread before the thread starts, like the USB event.
    /// </summary>
    private ManualResetEvent displayThreadEvent = new ManualResetEvent(false);

    private IniFile iniFile = new IniFile();
    /// <summary>
    /// Read and changed both by UI handlers and by UsbThreadFunction; holds the HID link and the
    /// recording state.
    /// </summary>
    public BasicInstrument instrument = new BasicInstrument();
    #endregion

    #region Constructors

    public MainForm()
    {
      // The window starts minimized, and MainForm_Load restores it to Normal.
      this.WindowState = FormWindowState.Minimized;
      InitializeComponent();
      this.ClientSize = this.BackgroundImage.Size;
      Bitmap bitmap;

      // load the main bitmap
      bitmap = Resource.GetBitmap(".Resources.InstrumentImage.bmp");

      // make main background transparent
      // can't remove this because the image has rounded corners
      Color bitmapColor = bitmap.GetPixel(10, 10);
      // The pixel at (10,10) is taken to lie outside the rounded body. Using its color for
      // BackColor and TransparencyKey makes both the keyed pixels and any uncovered area
      // see-through.
      bitmap.MakeTransparent(bitmapColor);
      this.BackColor = bitmapColor;
      this.BackgroundImage = bitmap;
      this.TransparencyKey = bitmapColor;
      this.ClientSize = bitmap.Size;

      // Each button uses its up image for the normal and active states and its down image while
      // pressed. The LED uses one image for all enabled states, so toggling Enabled is what makes
      // it flash.
      bitmap = Resource.GetBitmap(".Resources.PowerButtonUp.bmp");
      powerButton.ActiveImage = bitmap;
      powerButton.NormalImage = bitmap;
      bitmap = Resource.GetBitmap(".Resources.PowerButtonDown.bmp");
      powerButton.DepressedImage = bitmap;

      bitmap = Resource.GetBitmap(".Resources.LeftButtonUp.bmp");
      leftButton.ActiveImage = bitmap;
      leftButton.NormalImage = bitmap;
      bitmap = Resource.GetBitmap(".Resources.LeftButtonDown.bmp");
      leftButton.DepressedImage = bitmap;

      bitmap = Resource.GetBitmap(".Resources.RightButtonUp.bmp");
      rightButton.ActiveImage = bitmap;
      rightButton.NormalImage = bitmap;
      bitmap = Resource.GetBitmap(".Resources.RightButtonDown.bmp");
      rightButton.DepressedImage = bitmap;

      bitmap = Resource.GetBitmap(".Resources.LedEnabled.bmp");
      led.ActiveImage = bitmap;
      led.DepressedImage = bitmap;
      led.NormalImage = bitmap;
      bitmap = Resource.GetBitmap(".Resources.LedDisabled.bmp");
      led.DisabledImage = bitmap;

      // The result is ignored here, because the USB thread calls LocateHid again whenever
      // hidDetected is false.
      LocateHid();

      // create the display thread
      CreateDisplayThread();

      // create the USB thread
      CreateUsbThread();

      // start main timer
      this.timer.Interval = DEFAULT_TIMER_INTERVAL_MS;

      // The LED stays dark until recording starts.
      led.Enabled = false;
    }

    #endregion

    #region Functions

    protected override void WndProc(ref Message m)
    {
      // Device-change messages are inspected first, then every message still goes to the base
      // form.
      if (m.Msg == Hid.WM_DEVICECHANGE)
      {
        // this is WM_DEVICECHANGE 
        OnDeviceChange(m);
      }

      // let the base form process the message.
      base.WndProc(ref m);
    }

    // called from our overriden WndProc
    internal void OnDeviceChange(Message m)
    {
      // Exceptions are swallowed so that WndProc always goes on to call base.WndProc.
      try
      {
        // A matching arrival needs no action here, because the USB thread finds the device on its
        // next pass. A matching removal clears hidDetected, which makes that thread search again.
        if (m.WParam.ToInt32() == Hid.DEVICE_ARRIVAL)
        {
          // if the path to the HID matches the message device path
          if (Hid.DeviceNameMatch(m, this.instrument.hid.hidPath))
          {
            // getting this event due to plugin/unplug of any USB device
          }
        }
        else if (m.WParam.ToInt32() == Hid.DEVICE_REMOVECOMPLETE)
        {
          // if the path to the HID matches the message device path
          if (Hid.DeviceNameMatch(m, this.instrument.hid.hidPath))
          {
            this.instrument.hid.hidDetected = false;
          }
        }
      }
      catch (Exception)
      {
        // Catch Exceptions Here
      }
    }

    #endregion

    #region Event Handlers
    /// <summary>
    /// Minimizing goes through the same handler as the menu item, and MainForm_Resize then hides
    /// the form to the notify icon.
    /// </summary>
    private void MainForm_DoubleClick(object sender, EventArgs e)
    {
      // minimize the window
      this.contextMenuMinimise_Click(sender, e);
    }

    /// <summary>
    /// Closing is cancelled only while recording and only if the answer is not Yes. When not
    /// recording, the form closes without a prompt.
    /// </summary>
    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // If recording and the user has instructed not to close, send a cancel signal to the FormClosing event
      if (instrument.currentState.Recording && MessageBoxPlus.Show(SRGeneral.CloseApplication, SRGeneral.RecordingIsActive,
            SRGeneral.StopRecordingAndCloseNow, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        e.Cancel = true;
    }

    // this happens *after* the user confirms, as opposed to FormClosing, which happens before they confirm - it's also the last Form event
    // so this allows us to safely save and close the file
    private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      // The order matters: recording is turned off and the instrument is saved, the ini file is
      // written, and only then are the threads stopped. Each stop can take up to 500 ms.
      this.Cursor = Cursors.WaitCursor;

      // flush
      instrument.currentState.Recording = false;
      instrument.SaveChanges();

      IniFile.Write();
      KillDisplayThread();
      KillUsbThread();

      this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Enabling the timer here means the start-up screen delays are counted from when the form
    /// loads. The menu is put in its idle state, with Pause disabled until recording starts.
    /// </summary>
    private void MainForm_Load(object sender, EventArgs e)
    {
      this.timer.Enabled = true;
      this.WindowState = FormWindowState.Normal;
      this.contextMenuStartStop.Text = SRGeneral.StartRecording;
      this.contextMenuStartStop.Enabled = true;
      this.contextMenuPauseResume.Text = SRGeneral.PauseRecording;
      this.contextMenuPauseResume.Enabled = false;
    }

    private void MainForm_MouseDown(object sender, MouseEventArgs e)
    {
      // keep track of mouse position during mouse down
      this.mouseOffset = new Point(-e.X, -e.Y);
    }

    /// <summary>
    /// For example, a click at (30,20) gives an offset of (-30,-20). With the cursor at (500,400)
    /// on screen, the form moves to (470,380), which keeps the grab point under the cursor.
    /// </summary>
    private void MainForm_MouseMove(object sender, MouseEventArgs e)
    {
      // if left button is down, move form with mouse
      if (e.Button == MouseButtons.Left)
      {
        Point p = MousePosition;
        p.Offset(this.mouseOffset.X, this.mouseOffset.Y);
        this.Location = p;
      }
    }

    /// <summary>
    /// A minimized form is hidden behind the tray icon. It comes back through a double-click on the
    /// icon or the Maximise item.
    /// </summary>
    private void MainForm_Resize(object sender, EventArgs e)
    {
      if (this.WindowState == FormWindowState.Minimized)
      {
        this.Visible = false;           // hide the main form
        this.notifyIcon.Visible = true; // display the notify icon
      }
    }

    private void notifyIcon_DoubleClick(object sender, EventArgs e)
    {
      // maximize the window
      this.contextMenuMaximise_Click(sender, e);
    }

    /// <summary>
    /// Trace from the start: BLANK lasts 3 ticks (600 ms), then SIGN_ON with the count reset to 0.
    /// SIGN_ON lasts 6 more ticks (1200 ms) before BIG_NUMBER. The count is 0 on the tick that
    /// switches to SIGN_ON, so the second check cannot pass on the same tick.
    /// </summary>
    private void timer_Tick(object sender, System.EventArgs e)
    {
      timerTickCount++;

      if (lcdScreen.CurrentScreen == LcdScreen.EScreen.BLANK)
      {
        if (timerTickCount * DEFAULT_TIMER_INTERVAL_MS >= DEFAULT_POWER_ON_DELAY_MS)
        {
          // time to switch to the next screen
          lcdScreen.CurrentScreen = LcdScreen.EScreen.SIGN_ON;
          timerTickCount = 0;
        }
      }

      if (lcdScreen.CurrentScreen == LcdScreen.EScreen.SIGN_ON)
      {
        if (timerTickCount * DEFAULT_TIMER_INTERVAL_MS >= DEFAULT_SIGN_ON_DELAY_MS)
        {
          // time to switch to the next screen
          lcdScreen.CurrentScreen = LcdScreen.EScreen.BIG_NUMBER;
        }
      }

      // Recording starts with currentFlash = 1 and the LED on. The next tick counts down to 0,
      // turns the LED off and loads 4. Four ticks later the LED turns on again and 1 is loaded.
      if (instrument.currentState.Recording)
      {
        currentFlash--;
        if (currentFlash <= 0)
        {
          if (led.Enabled)
          {
            led.Enabled = false;
            currentFlash = DEFAULT_FLASH_OFF;
          }
          else
          {
            led.Enabled = true;
            currentFlash = DEFAULT_FLASH_ON;
          }
        }
      }
    } // end of private void timer_Tick(object sender, System.EventArgs e)
    #endregion

    #region ContextMenu Handlers


    /// <summary>
    /// Options are blocked while recording. The dialog receives this form so it can reach the
    /// instrument, and it is disposed once closed.
    /// </summary>
    private void contextMenuOptions_Click(object sender, System.EventArgs e)
    {
      if (instrument.currentState.Recording)
      {
        MessageBoxPlus.Show(SRGeneral.Configuration, SRGeneral.NotAvailableWhileRecording, SRGeneral.NoChangesWhileRecording, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
      }

      OptionForm form = new OptionForm(this);
      form.ShowDialog();
      form.Dispose();
    }

    private void contextMenuMinimise_Click(object sender, System.EventArgs e)
    {
      this.WindowState = FormWindowState.Minimized;
    }

    private void contextMenuMaximise_Click(object sender, System.EventArgs e)
    {
      // The form is made visible before its state is restored, and the tray icon is hidden last.
      this.Visible = true;              // make the main form visible
      this.WindowState = FormWindowState.Normal;
      this.notifyIcon.Visible = false;  // hide the notify icon
    }

    private void contextMenuAbout_Click(object sender, System.EventArgs e)
    {
      AboutForm form = new AboutForm();
      form.ShowDialog();
      form.Dispose();
    }

    private void contextMenuExit_Click(object sender, EventArgs e)
    {
      this.Close();
    }
    #endregion

    #region Button (right and left, and power) Event Handlers

    /// <summary>
    /// The same as Exit: Close raises FormClosing, which asks for confirmation while recording.
    /// </summary>
    private void powerButton_Click(object sender, System.EventArgs e)
    {
      this.Close();
    }
    
    /// <summary>
    /// Also wired to the Start/Stop menu item. While recording it stops recording; otherwise it
    /// starts a new recording.
    /// </summary>
    private void leftButton_Click(object sender, EventArgs e)
    {
      if (instrument.currentState.Recording)
      {
        // Both No and Cancel leave recording running.
        if (MessageBoxPlus.Show(SRGeneral.Recording, SRGeneral.RecordingIsActive, SRGeneral.StopRecordingNow, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes)
          return;

        // stop recording
        instrument.currentState.Recording = false;
        led.Enabled = false;
        lcdScreen.Invalidate();
        this.contextMenuStartStop.Text = SRGeneral.StartRecording;
        this.contextMenuPauseResume.Text = SRGeneral.PauseRecording;
        this.contextMenuPauseResume.Enabled = false;
        return;
      }

      // The device must be found before the user is asked for a file.
      if (!LocateHid())
      {
        MessageBoxPlus.Show(SRGeneral.Recording, SRGeneral.NoUsbDeviceDetected, SRGeneral.UnableToLocateInstrument, MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }

      // create save file dialog
      SaveFileDialog dialog = new SaveFileDialog();
      dialog.OverwritePrompt = true;
      dialog.Filter = SRGeneral.SaveFilter;
      dialog.FilterIndex = 0;
      dialog.DefaultExt = SRGeneral.DefaultExt;
      
      // save in last folder
      dialog.InitialDirectory = IniFile.ReadString("recording", "folder", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
      // On cancel nothing in the recording state has changed yet.
      if (dialog.ShowDialog() != DialogResult.OK)
      {
        dialog.Dispose();
        return;
      }
      // The folder is saved as soon as a file is chosen, even if starting the recording fails
      // below.
      IniFile.WriteString("recording", "folder", Path.GetDirectoryName(dialog.FileName));

      // The path must be set before Recording is turned on.
      instrument.currentState.FilePath = dialog.FileName;
      dialog.Dispose();
      try
      {
        instrument.currentState.Recording = true;
      }
      catch (Exception ex)
      {
        // The file can't be written (no rights, or in use): recording stays off.
        MessageBoxPlus.Show(SRGeneral.Recording, instrument.currentState.FilePath, ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      // Wakes the USB thread at once, so the first reading does not wait out the full poll period.
      usbThreadEvent.Set();

      // The LED starts in its one-tick on phase.
      currentFlash = DEFAULT_FLASH_ON;
      led.Enabled = true;
      lcdScreen.Invalidate();
      this.contextMenuStartStop.Text = SRGeneral.StopRecording;
      this.contextMenuPauseResume.Text = SRGeneral.PauseRecording;
      this.contextMenuPauseResume.Enabled = true;
    }

    /// <summary>
    /// Also wired to the Pause/Resume menu item. Pausing needs confirmation but resuming does not.
    /// When not recording, the click only clears Paused.
    /// </summary>
    private void rightButton_Click(object sender, EventArgs e)
    {
      if (instrument.currentState.Recording)
      {
        // toggle paused
        if (instrument.currentState.Paused)
        {
          // resume
          instrument.currentState.Paused = false;
          lcdScreen.Invalidate();
          this.contextMenuPauseResume.Text = SRGeneral.PauseRecording;
        }
        else
        {
          // confirm pause
          if (MessageBoxPlus.Show(SRGeneral.Recording, SRGeneral.RecordingIsActive, SRGeneral.PauseNow, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes)
            return;

          instrument.currentState.Paused = true;
          lcdScreen.Invalidate();
          this.contextMenuPauseResume.Text = SRGeneral.ResumeRecording;
        }
      }
      else
        instrument.currentState.Paused = false;
    }

    #endregion

    #region USB Methods

    private delegate bool LocateHidDelegate();

    /// <summary>
    /// The USB thread calls this, and the lookup needs the window Handle. A call from any other
    /// thread is therefore marshalled to the UI thread with Invoke, which blocks until the UI
    /// thread returns the result.
    /// </summary>
    public bool LocateHid()
    {
      if (!InvokeRequired)
        return instrument.hid.LocateHID(Handle);
      else
      {
        LocateHidDelegate d = new LocateHidDelegate(this.LocateHid);
        return (Boolean)this.Invoke(d);
      }
    }

    #endregion

    #region Display Thread Methods

    private void CreateDisplayThread()
    {
      // The thread copies the UI thread's cultures so its formatting matches the form's.
      displayThread = new System.Threading.Thread(new System.Threading.ThreadStart(DisplayThreadFunction));
      displayThread.Name = "DisplayThread";
      displayThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
      displayThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
      displayThreadEvent = new System.Threading.ManualResetEvent(false);
      displayThread.Start();
    }

    /// <summary>
    /// Requests a stop, signals the event and waits a fixed 500 ms. If the thread is still alive,
    /// it is aborted and joined. Clearing the field makes a second call do nothing.
    /// </summary>
    private void KillDisplayThread()
    {
      // kill the thread
      if (displayThread != null)
      {
        displayThreadData.ThreadStop = true;
        displayThreadEvent.Set();
        Thread.Sleep(500);
        if (displayThread.IsAlive)
        {
          displayThread.Abort();
          displayThread.Join();
        }
        displayThread = null;
      }
    }

    private void DisplayThreadFunction()
    {
      try
      {
        // loop forever
        while (true)
        {
          int waitMS = displayThreadData.WaitMS;
          if (waitMS == 0)
            displayThreadEvent.WaitOne();
          else
            displayThreadEvent.WaitOne(waitMS, false);
          // Resetting after each wait means one Set wakes the loop only once.
          displayThreadEvent.Reset();
          // The loop does nothing besides waiting and checking for a stop request.
          if (displayThreadData.ThreadStop)
            break;
        }
      }
      catch (System.Threading.ThreadAbortException) { }
      finally
      {
        displayThreadData.ThreadStopped = true;
      }
    } // end of private void DisplayThreadFunction()


    #endregion

    #region USB Thread Methods

    private void CreateUsbThread()
    {
      // Set up the same way as the display thread.
      usbThread = new System.Threading.Thread(new System.Threading.ThreadStart(UsbThreadFunction));
      usbThread.Name = "UsbThread";
      usbThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
      usbThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
      usbThreadEvent = new System.Threading.ManualResetEvent(false);
      usbThread.Start();
    }

    /// <summary>
    /// The same stop sequence as KillDisplayThread, applied to the USB thread.
    /// </summary>
    private void KillUsbThread()
    {
      // kill the thread
      if (usbThread != null)
      {
        usbThreadData.ThreadStop = true;
        usbThreadEvent.Set();
        Thread.Sleep(500);
        if (usbThread.IsAlive)
        {
          usbThread.Abort();
          usbThread.Join();
        }
        usbThread = null;
      }
    }

    /// <summary>
    /// On each pass the thread waits, checks for a stop request, looks for the device if it has
    /// none, takes a reading and logs it when recording and not paused. The LCD is repainted after
    /// every non-empty reading.
    /// </summary>
    private void UsbThreadFunction()
    {
      try
      {
        // loop forever
        while (true)
        {
          // wait for event
          int waitMS = usbThreadData.WaitMS;
          if (waitMS == 0)
            usbThreadEvent.WaitOne();
          else
            usbThreadEvent.WaitOne(waitMS, false);
          usbThreadEvent.Reset();
          if (usbThreadData.ThreadStop)
            break;

          // read instrument
          string instrumentMeasurements = string.Empty;

          // look for the device if it is not detected
          if (!instrument.hid.hidDetected)
            LocateHid();

          // Because && short-circuits, GetSingleReading runs only when a device is detected. A
          // failed reading leaves the string empty, so nothing is written or repainted.
          if (instrument.hid.hidDetected && instrument.GetSingleReading())
            instrumentMeasurements = instrument.BuildLastLogReading();

          // generate filespec for log data
          if (instrumentMeasurements.Length > 0)
          {
            if (instrument.currentState.Recording && instrument.currentState.Paused == false)
            {
              DateTime now = DateTime.Now;
              // Writes at most one row per seconds value. For example, readings at 14:07:09.100
              // and 14:07:09.350 produce one row, and the next row comes at 14:07:10.
              if (now.Second != instrument.currentState.LastTime.Second)
              {
                instrument.currentState.LastTime = now;
                // The invariant culture keeps the calendar, and the escaped hyphens and colons the
                // separators, fixed whatever the thread culture is. A row looks like
                // 2024-03-05,14:07:09, followed by the measurement text.
                string instrumentForFile = now.ToString("yyyy\\-MM\\-dd,HH\\:mm\\:ss,", System.Globalization.CultureInfo.InvariantCulture) + instrumentMeasurements;
                instrument.currentState.WriteReading(instrumentForFile);
              }
            }
            // Runs whenever a reading arrived, whether or not recording is on.
            lcdScreen.Invalidate();
          }
        }
      } // end of try
      catch (ThreadAbortException) { }
      finally
      {
        // Runs after a normal stop or an abort alike.
        usbThreadData.ThreadStopped = true;
      }
    } // end of private void UsbThreadFunction()

    #endregion

  } // end of public class MainForm
} // end of namespace dB24
