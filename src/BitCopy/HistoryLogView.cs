using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using App.Binding;
using Support;

namespace BitCopy
{
   public class HistoryLogView : Form
   {
      /// <summary>   Pointer to singleton. </summary>
      internal static HistoryLogView Instance = null;

      /// <summary>   Section required by Windows Forms designer. </summary>
      private IContainer components;

      /// <summary>   Required designer variable. </summary>
      private Label sourceOfLabel;

      /// <summary>   Required designer variable. </summary>
      private Label label1;

      /// <summary>   Required designer variable. </summary>
      private Button btnOpenLog;

      /// <summary>   Required designer variable. </summary>
      private Button btnClear;

      /// <summary>   Required designer variable. </summary>
      private ToolTip toolTip;

      /// <summary>   Required designer variable. </summary>
      private TextBoxEx logContent;

      /// <summary>   The wrap text check box. </summary>
      private CheckBox wrapText;

      /// <summary>   The header panel. </summary>
      private Panel headerPanel;

      /// <summary>   The find bar. </summary>
      private FindBarControl findBar;

      /// <summary>   Is Find-Bar visible checkbox </summary>
      private CheckBox isFindBarVisible;

      /// <summary>   Constructor. </summary>
      public HistoryLogView()
      {
         Instance = this;

         InitializeComponent();

         Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
      }

      /// <summary>   Loads form posited. </summary>
      private void LoadFormPosition()
         => CopyScheduler.Config.HistoryLogGeometry.Restore(this);

      /// <summary>   Loads form posited. </summary>
      /// <param name="enforceVisibility"> True to enforce, false to leave. </param>
      private void LoadFormPosition(bool enforceVisibility)
         => CopyScheduler.Config.HistoryLogGeometry.Restore(this, enforceVisibility);

      /// <summary>   Reapplies the stored window position. </summary>
      internal void UpdateWindowSettings(bool enforceVisibility) => LoadFormPosition(enforceVisibility);

      /// <summary>   Shows the window in its normal state and brings it to the front. </summary>
      internal void Restore()
      {
         this.Show();
         this.WindowState = FormWindowState.Normal;
         this.Focus();
         this.BringToFront();
      }

      /// <summary>
      /// Processes a command key.
      /// </summary>
      /// <implNote>
      ///   Incoming keydown event are sent here.
      /// </implNote>
      /// <param name="msg"> [in,out] The message, whose associated property is to be
      ///                    processed. </param>
      /// <param name="keyData"> Describes the key. </param>
      /// <returns>
      /// True if it succeeds, false if it fails.
      /// </returns>
      protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
      {
         // The main form gets the first chance to handle Alt+key shortcuts. Only keys it does not
         // handle reach the default processing.
         return MainForm.Instance.ProcessMenuShortcut(this, keyData) // process alt+key
                || base.ProcessCmdKey(ref msg, keyData);
      }

      /// <summary>   Executes the 'load' action. </summary>
      /// <param name="sender"> Source of the event. </param>
      /// <param name="e">      Event information. </param>
      private void OnFormLoad(object sender, EventArgs e)
      {
         // The form stays hidden while position, theme and the full history are applied. It
         // becomes visible only once the text is loaded, and the caret is moved to the end after
         // that.
         Visible = false;

         Text = CommonControls.Resources.HistoryFormText;
         LoadFormPosition();

         MainForm.ApplyColorTheme(this);

         // initial appearance
         this.RefreshFindBar();

         // allow options schema to load the control's state
         // wrapText
         bool textWrap = CopyScheduler.Config.HistoryLogWrapLines;
         logContent.SetWordWrap(textWrap);
         // Setting Checked here raises OnCheckWordWrap, which writes the same value back to the
         // config and publishes status. The wrap itself is not reapplied because it already
         // matches.
         wrapText.Checked = textWrap;

         // Set up tool tips.
         sourceOfLabel.Text = TimeHelper.FormatForDisplay(CopyScheduler.StartTime);
         toolTip.SetToolTip(sourceOfLabel, TimeHelper.ToLongText(CopyScheduler.StartTime));

         findBar.TextBoxToSearch = logContent;
         findBar.DefaultCaretPosition = FindBarControl.DefaultPosition.End;
         findBar.AddVisibilityHandler(FindbarVisibilityEventHandler);
         // BeginBulkAppend and EndBulkAppend bracket the bulk load of the history and the listener hookup.
         // Keep the appends between these two calls.
         logContent.BeginBulkAppend();

         lock (CopyScheduler.LogWriter)
         {
            // The history snapshot is appended under the LogWriter lock, and the listener is
            // attached only after it is copied. Subscribing first could show a line twice, once
            // from the snapshot and once from the event, or show it out of order.
            logContent.AppendOrConcatenateText(CopyScheduler.LogHistory);
         }
         CopyScheduler.AddLogListener(LogWriteEventHandler);

         logContent.EndBulkAppend();

         Visible = true;

         // Scroll to the newest entry. This needs the form visible, so it follows the Visible =
         // true step above.
         logContent.SelectionStart = logContent.Text.Length;
         logContent.ScrollToCaret();
         logContent.Focus();
      }

      /// <summary>   Find-Bar visibility event handler. </summary>
      /// <param name="sender"> Source of the event. </param>
      /// <param name="e">      Event information. </param>
      private void FindbarVisibilityEventHandler(object sender, EventArgs e)
      {
         // This keeps the checkbox in step when the find bar hides itself. Setting Checked raises
         // OnFindbarVisibilityChanged, which passes the same state back to the find bar.
         isFindBarVisible.Checked = findBar.Visible;
      }

      /// <summary>   Executes the form closed action. </summary>
      /// <param name="sender"> Source of the event. </param>
      /// <param name="e">      Event information. </param>
      private void OnFormClosed(object sender, FormClosedEventArgs e)
      {
         // Detach from the scheduler before anything else. If this is left out, later log writes
         // would still target this closed form.
         CopyScheduler.RemoveLogListener(LogWriteEventHandler);
         // The window position is saved on close.
         CopyScheduler.Config.HistoryLogGeometry = new WindowGeometry(Size, Location, WindowState == FormWindowState.Maximized);
         // Clearing the singleton here lets the next request create a fresh window instead of
         // reusing a disposed one.
         Instance = null;
      }

      /// <summary>   Updates the find relative settings. </summary>
      internal void RefreshFindBar()
      {
         // Balloon tips in this window follow the global ShowTrayNotifications setting.
         toolTip.Active = CopyScheduler.Config.ShowTrayNotifications;
         findBar.UpdateFindRelatedSettings();
      }

      /// <summary>   Event handler. Called by LogWrite for log write events. </summary>
      /// <param name="sender"> Source of the event. </param>
      /// <param name="e">      Log content. </param>
      private void LogWriteEventHandler(object sender, LogWriteArgs e)
      {
         // Log events can arrive on any thread. The append is marshalled through UiDispatcher so
         // that logContent is only touched on the UI thread.
         UiDispatcher.RunOnUiThread(this, () => this.LogWriteEventCore(e.GetMessage()));
      }

      /// <summary>   Executes the log write event core action in main thread. </summary>
      /// <param name="contents"> The contents. </param>
      private void LogWriteEventCore(string contents) => logContent.AppendOrConcatenateText(contents);
      
      /// <summary>   Executes the 'resize' action. </summary>
      /// <param name="sender"> Source of the event. </param>
      /// <param name="e">      Event information. </param>
      private void OnResizeForm(object sender, EventArgs e)
      {
         // A minimized window is hidden and removed from the taskbar. Restore() brings it back,
         // and any other state shows it in the taskbar again.
         if (this.WindowState == FormWindowState.Minimized)
         {
            this.Hide();
            ShowInTaskbar = false;
         }
         else
         {
            this.Show();
            ShowInTaskbar = true;
         }
      }

      /// <summary>   Executes the 'check word wrap option' action. </summary>
      /// <param name="sender"> Source of the event. </param>
      /// <param name="e">      Event information. </param>
      private void OnCheckWordWrap(object sender, EventArgs e)
      {
         // This one statement stores the checkbox state in the config and keeps the same value for
         // the comparison. PublishStatus then spreads the changed setting.
         bool value = CopyScheduler.Config.HistoryLogWrapLines = wrapText.Checked;
         CopyScheduler.PublishStatus();
         // The wrap is reapplied only when it changes, which avoids needless reformatting of a
         // possibly large log.
         if (this.logContent.WordWrap != value)
         {
            logContent.SetWordWrap(value);
         }
      }

      /// <summary>   Executes the 'open log' action. </summary>
      /// <param name="sender"> Source of the event. </param>
      /// <param name="e">      Event information. </param>
      private void OnOpenLog(object sender, EventArgs e)
      {
         // The path is wrapped in quotes so that notepad gets it as one argument even when it
         // contains spaces.
         Process.Start("notepad.exe", "\"" + CopyScheduler.GetLogRoot() + "\"");
      }

      /// <summary>   Raises the 'notifications clicked' event. </summary>
      /// <param name="sender"> Source of the event. </param>
      /// <param name="e">      Key event information. </param>
      private void OnFormKeyDown(object sender, KeyEventArgs e)
      {
         // KeyPreview routes keys here even when a child control has focus. Common commands are
         // relayed first, then the find bar gets the key.
         Utilities.ProcessCommonKeyDown(this, e); // Sender may have focus, so needs to relay commands.
         findBar.OnControlKeyDown(e);
      }

      /// <summary>   Executes the 'clear' action. </summary>
      /// <param name="sender"> Source of the event. </param>
      /// <param name="e">      Event information. </param>
      private void OnClear(object sender, EventArgs e)
      {
         // Clearing is left to the main form, which owns the activity log.
         MainForm.Instance.ClearActivityLogHelper();
         logContent.Clear();
      }

      /// <summary>   Executes the 'activated' action. </summary>
      /// <param name="sender"> Source of the event. </param>
      /// <param name="e">      Not used. </param>
      private void OnFormActivated(object sender, EventArgs e) => MainForm.Instance.MarkFrontWindow(MainForm.SecondaryViewType.HistoryLogType);
      
      /// <summary>   Executes the 'find' menu item checked changed action. </summary>
      /// <param name="sender"> Source of the event. </param>
      /// <param name="e">      Event information. </param>
      private void OnFindbarVisibilityChanged(object sender, EventArgs e)
      {
         findBar.ToggleFindbarVisibility(isFindBarVisible.Checked);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">   true if managed resources should be disposed; otherwise, false. </param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Required method for Designer support - do not modify the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.sourceOfLabel = new System.Windows.Forms.Label();
         this.label1 = new System.Windows.Forms.Label();
         this.btnOpenLog = new System.Windows.Forms.Button();
         this.btnClear = new System.Windows.Forms.Button();
         this.toolTip = new System.Windows.Forms.ToolTip(this.components);
         this.wrapText = new System.Windows.Forms.CheckBox();
         this.isFindBarVisible = new System.Windows.Forms.CheckBox();
         this.headerPanel = new System.Windows.Forms.Panel();
         this.logContent = new BitCopy.TextBoxEx();
         this.findBar = new BitCopy.FindBarControl();
         this.headerPanel.SuspendLayout();
         this.SuspendLayout();
         // 
         // sourceOfLabel
         // 
         this.sourceOfLabel.BackColor = System.Drawing.SystemColors.ControlLightLight;
         this.sourceOfLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.sourceOfLabel.Location = new System.Drawing.Point(83, 6);
         this.sourceOfLabel.Name = "sourceOfLabel";
         this.sourceOfLabel.Size = new System.Drawing.Size(121, 23);
         this.sourceOfLabel.TabIndex = 1;
         this.sourceOfLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         this.toolTip.SetToolTip(this.sourceOfLabel, "This is the absolute file name of the current task\'s source, or the absolute direa" +
        "ctory name in the case of a tree log.");
         // 
         // label1
         // 
         this.label1.AutoSize = true;
         this.label1.Location = new System.Drawing.Point(9, 11);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(71, 13);
         this.label1.TabIndex = 0;
         this.label1.Text = "Log source: ";
         // 
         // btnOpenLog
         // 
         this.btnOpenLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.btnOpenLog.AutoSize = true;
         this.btnOpenLog.Location = new System.Drawing.Point(431, 5);
         this.btnOpenLog.Name = "btnOpenLog";
         this.btnOpenLog.Size = new System.Drawing.Size(78, 23);
         this.btnOpenLog.TabIndex = 4;
         this.btnOpenLog.Text = "Open Log...";
         this.toolTip.SetToolTip(this.btnOpenLog, "Opens application\'s log file content in notepad.");
         this.btnOpenLog.UseVisualStyleBackColor = true;
         this.btnOpenLog.Click += new System.EventHandler(this.OnOpenLog);
         // 
         // btnClear
         // 
         this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.btnClear.AutoSize = true;
         this.btnClear.Location = new System.Drawing.Point(515, 5);
         this.btnClear.Name = "btnClear";
         this.btnClear.Size = new System.Drawing.Size(82, 23);
         this.btnClear.TabIndex = 5;
         this.btnClear.Text = "Clear History";
         this.toolTip.SetToolTip(this.btnClear, "Purge all messages.");
         this.btnClear.UseVisualStyleBackColor = true;
         this.btnClear.Click += new System.EventHandler(this.OnClear);
         // 
         // wrapText
         // 
         this.wrapText.AutoSize = true;
         this.wrapText.Location = new System.Drawing.Point(214, 9);
         this.wrapText.Name = "wrapText";
         this.wrapText.Size = new System.Drawing.Size(76, 17);
         this.wrapText.TabIndex = 2;
         this.wrapText.Text = "Word Wrap";
         this.toolTip.SetToolTip(this.wrapText, "Sets or resets word wrap of messages.");
         this.wrapText.UseVisualStyleBackColor = true;
         this.wrapText.CheckedChanged += new System.EventHandler(this.OnCheckWordWrap);
         // 
         // isFindBarVisible
         // 
         this.isFindBarVisible.AutoSize = true;
         this.isFindBarVisible.Location = new System.Drawing.Point(296, 9);
         this.isFindBarVisible.Name = "isFindBarVisible";
         this.isFindBarVisible.Size = new System.Drawing.Size(91, 17);
         this.isFindBarVisible.TabIndex = 3;
         this.isFindBarVisible.Text = "Show Find-Bar";
         this.toolTip.SetToolTip(this.isFindBarVisible, "(Alt+F) For showing or hiding the find bar at the bottom of the notifications panel");
         this.isFindBarVisible.UseVisualStyleBackColor = true;
         this.isFindBarVisible.CheckedChanged += new System.EventHandler(this.OnFindbarVisibilityChanged);
         // 
         // headerPanel
         // 
         this.headerPanel.Controls.Add(this.isFindBarVisible);
         this.headerPanel.Controls.Add(this.logContent);
         this.headerPanel.Controls.Add(this.wrapText);
         this.headerPanel.Controls.Add(this.btnOpenLog);
         this.headerPanel.Controls.Add(this.label1);
         this.headerPanel.Controls.Add(this.btnClear);
         this.headerPanel.Controls.Add(this.sourceOfLabel);
         this.headerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.headerPanel.Location = new System.Drawing.Point(0, 0);
         this.headerPanel.Name = "headerPanel";
         this.headerPanel.Size = new System.Drawing.Size(606, 304);
         this.headerPanel.TabIndex = 0;
         // 
         // logContent
         // 
         this.logContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.logContent.Location = new System.Drawing.Point(6, 33);
         this.logContent.Multiline = true;
         this.logContent.Name = "logContent";
         this.logContent.ReadOnly = true;
         this.logContent.ScrollBars = System.Windows.Forms.ScrollBars.Both;
         this.logContent.Size = new System.Drawing.Size(594, 267);
         this.logContent.TabIndex = 6;
         this.logContent.WordWrap = false;
         // 
         // findBar
         // 
         this.findBar.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.findBar.Location = new System.Drawing.Point(0, 304);
         this.findBar.Name = "findBar";
         this.findBar.Size = new System.Drawing.Size(606, 25);
         this.findBar.TabIndex = 1;
         this.findBar.Visible = false;
         // 
         // HistoryLogView
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(606, 329);
         this.Controls.Add(this.headerPanel);
         this.Controls.Add(this.findBar);
         this.KeyPreview = true;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.MinimumSize = new System.Drawing.Size(622, 300);
         this.Name = "HistoryLogView";
         this.Text = "BitCopy Console Library";
         this.Activated += new System.EventHandler(this.OnFormActivated);
         this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
         this.Load += new System.EventHandler(this.OnFormLoad);
         this.SizeChanged += new System.EventHandler(this.OnResizeForm);
         this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnFormKeyDown);
         this.headerPanel.ResumeLayout(false);
         this.headerPanel.PerformLayout();
         this.ResumeLayout(false);

      }

      #endregion
   }
}
