/*
 * Provides a drop-down for choosing a copy mode. The constructor fills it with five modes and
 * selects the first. A manual mode can be appended later and removed again. Each selection change
 * sets the tooltip to the mode's hint and raises ModeChanged. The CopyMode property converts
 * directly between the list position and the enum value.
 */
using Localization;
using Support;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BitCopy
{
    public class CopyModeControl : UserControl
    {
        /// <summary>
        /// Records whether the manual-mode item is present, so repeated calls neither add it twice
        /// nor remove an item when none was added.
        /// </summary>
        bool considerManualCopyModes;
        private IContainer components;
        private ComboBox comboBox1;
        private ToolTip toolTip1;

        public CopyModeControl()
        {
            InitializeComponent();

            foreach (CopySet.CopyMode mode in new[] { CopySet.CopyMode.CopyNewer, CopySet.CopyMode.CopyAll, CopySet.CopyMode.CopyMissing, CopySet.CopyMode.SyncTargetWithSource, CopySet.CopyMode.MergeSourceAndTarget })
            {
                Add(mode);
            }
            comboBox1.SelectedIndex = 0;
            // Marks wheel events as handled, so scrolling over the closed box does not change the
            // selected mode.
            comboBox1.MouseWheel += (sender, e) => { ((HandledMouseEventArgs)e).Handled = true; };
        }

        internal void SetManualModes(Boolean value)
        {
            if (value)
            {
                if (!considerManualCopyModes)
                {
                    Add(CopySet.CopyMode.UseCopyLinkManualModes);
                    considerManualCopyModes = true;
                }
            }
            else
            {
                if (considerManualCopyModes)
                {
                    // Removes the item by position, using the mode's numeric value as its index in
                    // the list.
                    comboBox1.Items.RemoveAt((int)CopySet.CopyMode.UseCopyLinkManualModes);
                    considerManualCopyModes = false;
                }
            }
        }

        private void Add(CopySet.CopyMode mode)
        { comboBox1.Items.Add(new ModeListItem(mode)); }

        /// <summary>
        /// Casts the selected index straight to the enum and back, so the order of the list must
        /// match the enum's numeric order.
        /// </summary>
        public CopySet.CopyMode CopyMode
        {
            get { return (CopySet.CopyMode)comboBox1.SelectedIndex; }
            set { comboBox1.SelectedIndex = (Int32)value; }
        }

        private class ModeListItem
        {
            internal CopySet.CopyMode Mode;
            internal ModeListItem(CopySet.CopyMode value)
            {
                Mode = value;
            }

            /// <summary>
            /// The combo box shows each item through ToString, so this supplies the mode's display
            /// label.
            /// </summary>
            public override String ToString()
            {
                return CopyModeExtensions.GetCopyModeLabel(Mode);
            }
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(comboBox1, CopyModeExtensions.GetCopyModeHint(CopyMode));
            OnModeChanged(new ModeEventArgs(CopyMode));
        }

        internal class ModeEventArgs : EventArgs
        {
            private readonly CopySet.CopyMode _Mode;
            internal ModeEventArgs(CopySet.CopyMode mode)
            { _Mode = mode; }
            internal CopySet.CopyMode Mode { get { return _Mode; } }
        }

        internal Boolean ToolTipActive { get { return toolTip1.Active; } set { toolTip1.Active = value; } }

        internal void SetModeEnabled(Boolean value)
        { comboBox1.Enabled = value; }

        internal event EventHandler<ModeEventArgs> ModeChanged;

        private void OnModeChanged(ModeEventArgs e)
        {
            ModeChanged?.Invoke(this, e);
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
            comboBox1 = new ComboBox();
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            // 
            // comboBox1
            // 
            comboBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.FormattingEnabled = true;
            comboBox1.Location = new Point(0, 0);
            comboBox1.Name = StringTable.GetString341();
            comboBox1.Size = new Size(146, 21);
            comboBox1.TabIndex = 2;
            comboBox1.SelectedIndexChanged += new EventHandler(comboBox1_SelectedIndexChanged);
            // 
            // CopyModeControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(comboBox1);
            Name = StringTable.GetString342();
            Size = new Size(146, 21);
            ResumeLayout(false);
        }
    }
}
