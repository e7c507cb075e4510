using System.Drawing;
using System.Windows.Forms;
using dB24.Controls;

namespace dB24
{
  public partial class MainForm
  {
    /// <summary>
    ///  Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    ///  Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// We need the main instrument display to have a transparent 
    /// background so force the back-color to that of a
    /// pixel on the bitmap.  Then make that color transparent.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.mainFormContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.contextMenuFile = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuStartStop = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuPauseResume = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
      this.contextMenuExit = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.contextMenuTools = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuOptions = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuWindow = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuMinimise = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuHelp = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuAbout = new System.Windows.Forms.ToolStripMenuItem();
      this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
      this.notifyIconContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.contextMenuMaximise = new System.Windows.Forms.ToolStripMenuItem();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.timer = new System.Windows.Forms.Timer(this.components);
      this.led = new SkinnedButton();
      this.leftButton = new SkinnedButton();
      this.rightButton = new SkinnedButton();
      this.powerButton = new SkinnedButton();
      this.lcdScreen = new LcdScreen();
      this.mainFormContextMenu.SuspendLayout();
      this.notifyIconContextMenu.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.led)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.leftButton)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rightButton)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.powerButton)).BeginInit();
      this.SuspendLayout();
      // 
      // mainFormContextMenu
      // 
      this.mainFormContextMenu.AccessibleDescription = null;
      this.mainFormContextMenu.AccessibleName = null;
      resources.ApplyResources(this.mainFormContextMenu, "mainFormContextMenu");
      this.mainFormContextMenu.BackgroundImage = null;
      this.mainFormContextMenu.Font = null;
      this.mainFormContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuFile,
            this.toolStripMenuItem1,
            this.contextMenuTools,
            this.contextMenuWindow,
            this.contextMenuHelp});
      this.mainFormContextMenu.Name = "contextMenu";
      this.toolTip.SetToolTip(this.mainFormContextMenu, resources.GetString("mainFormContextMenu.ToolTip"));
      // 
      // contextMenuFile
      // 
      this.contextMenuFile.AccessibleDescription = null;
      this.contextMenuFile.AccessibleName = null;
      resources.ApplyResources(this.contextMenuFile, "contextMenuFile");
      this.contextMenuFile.BackgroundImage = null;
      this.contextMenuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuStartStop,
            this.contextMenuPauseResume,
            this.toolStripMenuItem2,
            this.contextMenuExit});
      this.contextMenuFile.Name = "contextMenuFile";
      this.contextMenuFile.ShortcutKeyDisplayString = null;
      // 
      // contextMenuStartStop
      // 
      this.contextMenuStartStop.AccessibleDescription = null;
      this.contextMenuStartStop.AccessibleName = null;
      resources.ApplyResources(this.contextMenuStartStop, "contextMenuStartStop");
      this.contextMenuStartStop.BackgroundImage = null;
      this.contextMenuStartStop.Name = "contextMenuStartStop";
      this.contextMenuStartStop.ShortcutKeyDisplayString = null;
      this.contextMenuStartStop.Click += new System.EventHandler(this.leftButton_Click);
      // 
      // contextMenuPauseResume
      // 
      this.contextMenuPauseResume.AccessibleDescription = null;
      this.contextMenuPauseResume.AccessibleName = null;
      resources.ApplyResources(this.contextMenuPauseResume, "contextMenuPauseResume");
      this.contextMenuPauseResume.BackgroundImage = null;
      this.contextMenuPauseResume.Name = "contextMenuPauseResume";
      this.contextMenuPauseResume.ShortcutKeyDisplayString = null;
      this.contextMenuPauseResume.Click += new System.EventHandler(this.rightButton_Click);
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.AccessibleDescription = null;
      this.toolStripMenuItem2.AccessibleName = null;
      resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      // 
      // contextMenuExit
      // 
      this.contextMenuExit.AccessibleDescription = null;
      this.contextMenuExit.AccessibleName = null;
      resources.ApplyResources(this.contextMenuExit, "contextMenuExit");
      this.contextMenuExit.BackgroundImage = null;
      this.contextMenuExit.Name = "contextMenuExit";
      this.contextMenuExit.ShortcutKeyDisplayString = null;
      this.contextMenuExit.Click += new System.EventHandler(this.contextMenuExit_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.AccessibleDescription = null;
      this.toolStripMenuItem1.AccessibleName = null;
      resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      // 
      // contextMenuTools
      // 
      this.contextMenuTools.AccessibleDescription = null;
      this.contextMenuTools.AccessibleName = null;
      resources.ApplyResources(this.contextMenuTools, "contextMenuTools");
      this.contextMenuTools.BackgroundImage = null;
      this.contextMenuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuOptions});
      this.contextMenuTools.Name = "contextMenuTools";
      this.contextMenuTools.ShortcutKeyDisplayString = null;
      // 
      // contextMenuOptions
      // 
      this.contextMenuOptions.AccessibleDescription = null;
      this.contextMenuOptions.AccessibleName = null;
      resources.ApplyResources(this.contextMenuOptions, "contextMenuOptions");
      this.contextMenuOptions.BackgroundImage = null;
      this.contextMenuOptions.Name = "contextMenuOptions";
      this.contextMenuOptions.ShortcutKeyDisplayString = null;
      this.contextMenuOptions.Click += new System.EventHandler(this.contextMenuOptions_Click);
      // 
      // contextMenuWindow
      // 
      this.contextMenuWindow.AccessibleDescription = null;
      this.contextMenuWindow.AccessibleName = null;
      resources.ApplyResources(this.contextMenuWindow, "contextMenuWindow");
      this.contextMenuWindow.BackgroundImage = null;
      this.contextMenuWindow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuMinimise});
      this.contextMenuWindow.Name = "contextMenuWindow";
      this.contextMenuWindow.ShortcutKeyDisplayString = null;
      // 
      // contextMenuMinimise
      // 
      this.contextMenuMinimise.AccessibleDescription = null;
      this.contextMenuMinimise.AccessibleName = null;
      resources.ApplyResources(this.contextMenuMinimise, "contextMenuMinimise");
      this.contextMenuMinimise.BackgroundImage = null;
      this.contextMenuMinimise.Name = "contextMenuMinimise";
      this.contextMenuMinimise.ShortcutKeyDisplayString = null;
      this.contextMenuMinimise.Click += new System.EventHandler(this.contextMenuMinimise_Click);
      // 
      // contextMenuHelp
      // 
      this.contextMenuHelp.AccessibleDescription = null;
      this.contextMenuHelp.AccessibleName = null;
      resources.ApplyResources(this.contextMenuHelp, "contextMenuHelp");
      this.contextMenuHelp.BackgroundImage = null;
      this.contextMenuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuAbout});
      this.contextMenuHelp.Name = "contextMenuHelp";
      this.contextMenuHelp.ShortcutKeyDisplayString = null;
      // 
      // contextMenuAbout
      // 
      this.contextMenuAbout.AccessibleDescription = null;
      this.contextMenuAbout.AccessibleName = null;
      resources.ApplyResources(this.contextMenuAbout, "contextMenuAbout");
      this.contextMenuAbout.BackgroundImage = null;
      this.contextMenuAbout.Name = "contextMenuAbout";
      this.contextMenuAbout.ShortcutKeyDisplayString = null;
      this.contextMenuAbout.Click += new System.EventHandler(this.contextMenuAbout_Click);
      // 
      // notifyIcon
      // 
      resources.ApplyResources(this.notifyIcon, "notifyIcon");
      this.notifyIcon.ContextMenuStrip = this.notifyIconContextMenu;
      this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
      // 
      // notifyIconContextMenu
      // 
      this.notifyIconContextMenu.AccessibleDescription = null;
      this.notifyIconContextMenu.AccessibleName = null;
      resources.ApplyResources(this.notifyIconContextMenu, "notifyIconContextMenu");
      this.notifyIconContextMenu.BackgroundImage = null;
      this.notifyIconContextMenu.Font = null;
      this.notifyIconContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuMaximise});
      this.notifyIconContextMenu.Name = "notifyIconContextMenu";
      this.toolTip.SetToolTip(this.notifyIconContextMenu, resources.GetString("notifyIconContextMenu.ToolTip"));
      // 
      // contextMenuMaximise
      // 
      this.contextMenuMaximise.AccessibleDescription = null;
      this.contextMenuMaximise.AccessibleName = null;
      resources.ApplyResources(this.contextMenuMaximise, "contextMenuMaximise");
      this.contextMenuMaximise.BackgroundImage = null;
      this.contextMenuMaximise.Name = "contextMenuMaximise";
      this.contextMenuMaximise.ShortcutKeyDisplayString = null;
      this.contextMenuMaximise.Click += new System.EventHandler(this.contextMenuMaximise_Click);
      // 
      // timer
      // 
      this.timer.Tick += new System.EventHandler(this.timer_Tick);
      // 
      // led
      // 
      this.led.AccessibleDescription = null;
      this.led.AccessibleName = null;
      this.led.ActiveImage = null;
      resources.ApplyResources(this.led, "led");
      this.led.BackgroundImage = null;
      this.led.DepressedImage = null;
      this.led.DisabledImage = null;
      this.led.Font = null;
      this.led.MaskBitmap = ((System.Drawing.Bitmap)(resources.GetObject("led.MaskBitmap")));
      this.led.Name = "led";
      this.led.NormalImage = null;
      this.toolTip.SetToolTip(this.led, resources.GetString("led.ToolTip"));
      this.led.TransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
      // 
      // leftButton
      // 
      this.leftButton.AccessibleDescription = null;
      this.leftButton.AccessibleName = null;
      this.leftButton.ActiveImage = null;
      resources.ApplyResources(this.leftButton, "leftButton");
      this.leftButton.BackgroundImage = null;
      this.leftButton.Cursor = System.Windows.Forms.Cursors.Hand;
      this.leftButton.DepressedImage = null;
      this.leftButton.DisabledImage = null;
      this.leftButton.Font = null;
      this.leftButton.MaskBitmap = ((System.Drawing.Bitmap)(resources.GetObject("leftButton.MaskBitmap")));
      this.leftButton.Name = "leftButton";
      this.leftButton.NormalImage = null;
      this.toolTip.SetToolTip(this.leftButton, resources.GetString("leftButton.ToolTip"));
      this.leftButton.TransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
      this.leftButton.Click += new System.EventHandler(this.leftButton_Click);
      // 
      // rightButton
      // 
      this.rightButton.AccessibleDescription = null;
      this.rightButton.AccessibleName = null;
      this.rightButton.ActiveImage = null;
      resources.ApplyResources(this.rightButton, "rightButton");
      this.rightButton.BackgroundImage = null;
      this.rightButton.Cursor = System.Windows.Forms.Cursors.Hand;
      this.rightButton.DepressedImage = null;
      this.rightButton.DisabledImage = null;
      this.rightButton.Font = null;
      this.rightButton.MaskBitmap = ((System.Drawing.Bitmap)(resources.GetObject("rightButton.MaskBitmap")));
      this.rightButton.Name = "rightButton";
      this.rightButton.NormalImage = null;
      this.toolTip.SetToolTip(this.rightButton, resources.GetString("rightButton.ToolTip"));
      this.rightButton.TransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
      this.rightButton.Click += new System.EventHandler(this.rightButton_Click);
      // 
      // powerButton
      // 
      this.powerButton.AccessibleDescription = null;
      this.powerButton.AccessibleName = null;
      this.powerButton.ActiveImage = null;
      resources.ApplyResources(this.powerButton, "powerButton");
      this.powerButton.BackgroundImage = null;
      this.powerButton.Cursor = System.Windows.Forms.Cursors.Hand;
      this.powerButton.DepressedImage = null;
      this.powerButton.DisabledImage = null;
      this.powerButton.Font = null;
      this.powerButton.MaskBitmap = ((System.Drawing.Bitmap)(resources.GetObject("powerButton.MaskBitmap")));
      this.powerButton.Name = "powerButton";
      this.powerButton.NormalImage = null;
      this.toolTip.SetToolTip(this.powerButton, resources.GetString("powerButton.ToolTip"));
      this.powerButton.TransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
      this.powerButton.Click += new System.EventHandler(this.powerButton_Click);
      // 
      // lcdScreen
      // 
      this.lcdScreen.AccessibleDescription = null;
      this.lcdScreen.AccessibleName = null;
      resources.ApplyResources(this.lcdScreen, "lcdScreen");
      this.lcdScreen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(126)))), ((int)(((byte)(118)))));
      this.lcdScreen.BackgroundImage = null;
      this.lcdScreen.CurrentScreen = dB24.LcdScreen.EScreen.BLANK;
      this.lcdScreen.Font = null;
      this.lcdScreen.Name = "lcdScreen";
      this.toolTip.SetToolTip(this.lcdScreen, resources.GetString("lcdScreen.ToolTip"));
      // 
      // MainForm
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ContextMenuStrip = this.mainFormContextMenu;
      this.Controls.Add(this.led);
      this.Controls.Add(this.leftButton);
      this.Controls.Add(this.rightButton);
      this.Controls.Add(this.powerButton);
      this.Controls.Add(this.lcdScreen);
      this.Font = null;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "MainForm";
      this.ShowInTaskbar = false;
      this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
      this.Load += new System.EventHandler(this.MainForm_Load);
      this.DoubleClick += new System.EventHandler(this.MainForm_DoubleClick);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseDown);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
      this.Resize += new System.EventHandler(this.MainForm_Resize);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseMove);
      this.mainFormContextMenu.ResumeLayout(false);
      this.notifyIconContextMenu.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.led)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.leftButton)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rightButton)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.powerButton)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private ToolStripMenuItem contextMenuTools;
    private ToolStripMenuItem contextMenuOptions;
    private ToolStripMenuItem contextMenuFile;
    private ToolStripMenuItem contextMenuExit;
    private ToolStripSeparator toolStripMenuItem1;
    private ToolStripMenuItem contextMenuWindow;
    private ToolStripMenuItem contextMenuMinimise;
    private NotifyIcon notifyIcon; //#2007-09-20
    private ContextMenuStrip notifyIconContextMenu; //#2007-09-20
    private ToolStripMenuItem contextMenuMaximise;
    private ToolTip toolTip; //#2007-09-18
    private SkinnedButton led;
    private SkinnedButton leftButton;
    private SkinnedButton rightButton;
    private Timer timer;
    private SkinnedButton powerButton;
    private LcdScreen lcdScreen;
    private ToolStripMenuItem contextMenuHelp;
    private ToolStripMenuItem contextMenuAbout;
    private ToolStripMenuItem contextMenuStartStop;
    private ToolStripMenuItem contextMenuPauseResume;
    private ToolStripSeparator toolStripMenuItem2;
    private ContextMenuStrip mainFormContextMenu;
  }// end of public class MainForm
} // end of namespace dB24
