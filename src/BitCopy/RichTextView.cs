/*
 * A read-only window for showing rich text: text placed in pendingText before the form loads is
 * put into the viewer on Load, with zoom scaled from the configured font size. A hook on the
 * system menu adds a Ctrl+F entry that focuses a find bar docked at the bottom, and the hook
 * receives every window message once it exists. Clicked links are started as processes, and
 * failures are logged. Tooltips over the viewer are limited by OnPopup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Localization;
using Support;
using App.Binding;

namespace BitCopy
{
    public class RichTextView: Form
    {
        /// <summary>
        /// Read only in OnLoad, so it must be set before the form is shown.
        /// </summary>
        internal string pendingText = String.Empty;
        private SystemMenuHook _quickKeys;
        private bool popupBlocked = false;
        private IContainer components;
        private RichTextBox txViewer;
        private ToolTip toolTip;
        private FindBarControl findBar;

        public RichTextView()
        {
            InitializeComponent();

            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        private void OnLoad(object sender, EventArgs args)
        {
            RefreshViewState();
            SetupQuickKeys();
            findBar.TextBoxToSearch = txViewer;
            findBar.DefaultCaretPosition = FindBarControl.DefaultPosition.Start;
            
            txViewer.Font = new Font(txViewer.Font, FontStyle.Regular);
            Utilities.LoadText(txViewer, pendingText);
            // The zoom is relative to 8.25 pt, for example a configured size of 11 gives 11 / 8.25
            // ≈ 1.33 and 8.25 gives 1.0.
            txViewer.ZoomFactor = CopyScheduler.Config.FontSize / 8.25f;
        }

        internal void RefreshViewState()
        {
            toolTip.Active = CopyScheduler.Config.ShowTrayNotifications;
            findBar.UpdateFindRelatedSettings();
        }

        private void OnFormFontChanged(object sender, EventArgs args)
        {
            txViewer.ZoomFactor = CopyScheduler.Config.FontSize / 8.25f;
        }

        private void SetupQuickKeys()
        {
            _quickKeys = new SystemMenuHook(this);
            _quickKeys.AddMenuItem(StringTable.Ctrl_F(), OnSearch, false);
            _quickKeys.AttachMenu();
        }

        private void OnKeyDown(object sender, KeyEventArgs args)
        {
            findBar.OnControlKeyDown(args);
        }

        protected override void WndProc(ref Message m)
        {
            // _quickKeys is created in OnLoad, so messages that arrive before Load skip the hook.
            base.WndProc(ref m);
            if (_quickKeys != null)
            {
                _quickKeys.HandleMessage(ref m);
            }
        }

        private void OnLinkClick(object sender, LinkClickedEventArgs args)
        {
            try
            {
                System.Diagnostics.Process.Start(args.LinkText);
            }
            catch (Exception)
            {
                CopyScheduler.WriteLog(StringTable.CantHandleHyperRef() + args.LinkText + StringTable.GetString150());
            }
        }

        /// <summary>
        /// The first viewer tooltip while the find bar is hidden is allowed and sets popupBlocked;
        /// every later viewer tooltip is cancelled, and so is any tooltip while the find bar is
        /// visible.
        /// </summary>
        private void OnPopup(object sender, PopupEventArgs args)
        {
            if (args.AssociatedControl == txViewer)
            {
                if (!findBar.Visible && !popupBlocked)
                {
                    popupBlocked = true;
                    return;
                }
                else
                {
                    args.Cancel = true;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            txViewer = new RichTextBox();
            toolTip = new ToolTip(components);
            findBar = new FindBarControl();
            SuspendLayout();

            txViewer.BackColor = SystemColors.Info;
            txViewer.Dock = DockStyle.Fill;
            txViewer.HideSelection = false;
            txViewer.Location = new Point(0, 0);
            txViewer.Name = StringTable.ViewerBoxName();
            txViewer.ReadOnly = true;
            txViewer.ShowSelectionMargin = true;
            txViewer.Size = new Size(601, 425);
            txViewer.TabIndex = 0;
            txViewer.Text = StringTable.GetString10();
            toolTip.SetToolTip(txViewer, StringTable.ViewerBoxTip());
            txViewer.LinkClicked += OnLinkClick;

            toolTip.Popup += OnPopup;

            findBar.Dock = DockStyle.Bottom;
            findBar.Location = new Point(0, 425);
            findBar.Name = StringTable.FindBarName();
            findBar.Size = new Size(601, 25);
            findBar.TabIndex = 2;
            findBar.Visible = false;

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(601, 450);
            Controls.Add(txViewer);
            Controls.Add(findBar);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(200, 300);
            Name = StringTable.RichTextViewName();
            Text = StringTable.RichTextViewName();
            Load += OnLoad;
            FontChanged += OnFormFontChanged;
            KeyDown += OnKeyDown;
            ResumeLayout(false);
        }

        /// <summary>
        /// Called through the Ctrl+F system-menu item registered in SetupQuickKeys.
        /// </summary>
        private void OnSearch()
        {
            findBar.TakeMyFocus(true);
        }
    }
}
