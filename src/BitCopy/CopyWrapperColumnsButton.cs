/*
 * Shows a button that opens a ColumnsPopup listing seven grid columns, and keeps the chosen
 * visibility mask in columns. On each click it raises ColumnsNeeded so the owner can refresh
 * columns, copies that mask into the popup and shows the popup below the button. Every change made
 * in the popup is written back and reported through ColumnsChanged.
 */
using Localization;
using Support;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BitCopy
{
    public class CopyWrapperColumnsButton : UserControl
    {
        private IContainer components;
        private Button SettingsButton;
        private ToolTip SettingsButtonToolTip;

        public CopyWrapperColumnsButton()
        {
            InitializeComponent();
        }

        private void CopyWrapperColumnsButton_Click(Object sender, EventArgs e)
        {
            ColumnsPopup form = new ColumnsPopup();
            form.AddEntry((uint)CopyWrapperColumns.NextCopyTime, StringTable.GetString343(), StringTable.GetString344());
            form.AddEntry((uint)CopyWrapperColumns.ManualCopyMode, StringTable.GetString345(), StringTable.GetString346());
            form.AddEntry((uint)CopyWrapperColumns.Progress, StringTable.GetString347(), StringTable.GetString348());
            form.AddEntry((uint)CopyWrapperColumns.FileCount, StringTable.GetString349(), StringTable.GetString350());
            form.AddEntry((uint)CopyWrapperColumns.FileSize, StringTable.GetString351(), StringTable.GetString352());
            form.AddEntry((uint)CopyWrapperColumns.FilterUsage, StringTable.GetString353(), StringTable.GetString354());
            form.AddEntry((uint)CopyWrapperColumns.Filter, StringTable.GetString355(), StringTable.GetString356());
            form.Font = Font;
            form.SelectionChanged += Form_ValuesChanged;
            form.PositionBelow(SettingsButton);
            // Raised before the mask is copied, so a handler can update columns first. The popup's
            // Load later reads CheckedFlags to set its check marks.
            OnColumnsNeeded();
            form.CheckedFlags = (UInt32)columns;
            form.SetTooltipActive(CopyScheduler.Config.ShowTrayNotifications);
            // Shown with the containing form as its owner; the popup's Load handler runs at this
            // point.
            form.Show(FindForm());
        }

        private void Form_ValuesChanged(Object sender, EventArgs e)
        {
            ColumnsPopup form = sender as ColumnsPopup;
            // The popup's full mask replaces columns, so unchecking every entry gives 0.
            columns = (CopyWrapperColumns)form.CheckedFlags;
            OnColumnsChanged(columns);
        }

        /// <summary>
        /// Starts as All until the owner or the popup sets it. The enum values serve as the popup's
        /// bit flags.
        /// </summary>
        internal CopyWrapperColumns columns = CopyWrapperColumns.All;

        // events

        [Category("Miscellaneous"), Description("Fired when owner must set columns.")]
        public event EventHandler<EventArgs> ColumnsNeeded;

        private void OnColumnsNeeded()
        {
            ColumnsNeeded?.Invoke(this, new EventArgs());
        }

        [Category("Miscellaneous"), Description("Fired when columns have been changed.")]
        public event EventHandler<CopyWrapperColumnsEventArgs> ColumnsChanged;

        private void OnColumnsChanged(CopyWrapperColumns visibility)
        {
            ColumnsChanged?.Invoke(this, new CopyWrapperColumnsEventArgs(visibility));
        }

        // setters

        internal void UpdateToolTipActive()
        {
            // Tooltips follow the same configuration switch that is passed to the popup.
            SettingsButtonToolTip.Active = CopyScheduler.Config.ShowTrayNotifications;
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
            SettingsButton = new Button();
            SettingsButtonToolTip = new ToolTip(components);
            SuspendLayout();
            // 
            // SettingsButton
            // 
            SettingsButton.AutoSize = true;
            SettingsButton.Location = new Point(0, 0);
            SettingsButton.Name = StringTable.GetString357();
            SettingsButton.Size = new Size(58, 23);
            SettingsButton.TabIndex = 0;
            SettingsButton.Text = StringTable.GetString358();
            SettingsButtonToolTip.SetToolTip(SettingsButton, StringTable.GetString359());
            SettingsButton.UseVisualStyleBackColor = true;
            SettingsButton.Click += new EventHandler(CopyWrapperColumnsButton_Click);
            // 
            // CopyWrapperColumnsButton
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(SettingsButton);
            Name = StringTable.GetString360();
            Size = new Size(58, 23);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
