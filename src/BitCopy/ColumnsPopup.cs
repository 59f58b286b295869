/*
 * Shows a borderless popup where the user switches a set of bit flags on and off through a checked
 * list. The caller registers entries with AddEntry, sets CheckedFlags and then shows the form. The
 * Load handler builds the list from those entries, checks each entry whose flag bit is set, and
 * sizes the window to fit. Each check change, or a click on the select-all box, updates
 * CheckedFlags and raises SelectionChanged so the caller can read the new mask. The popup closes
 * itself when it loses focus or when Escape is pressed.
 */
using App.Binding;
using Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

// ReSharper disable InconsistentNaming

namespace BitCopy
{
    public class ColumnsPopup : Form
    {
        /// <summary>
        /// Bit mask of the checked entries. Set it before the form loads, because Load reads it to
        /// decide each item's starting check state.
        /// </summary>
        internal UInt32 CheckedFlags;
        /// <summary>
        /// Stays false until Load has filled the list, so ItemCheck events raised while the list is
        /// being filled leave CheckedFlags untouched.
        /// </summary>
        bool prepared;
        bool IsPrepared { get { return prepared; } }

        private IContainer components;
        private ToolTipCheckedListBox checkedListBox1;
        private GroupBox groupBox1;
        private AllItemsCheckBox checkedAllItemsBox1;
        private BetterToolTip betterToolTip1;

        public ColumnsPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OR of every registered entry's flag; entries 0x1, 0x4 and 0x8 give 0xD. CheckAll uses it
        /// to set the full mask in one step.
        /// </summary>
        UInt32 AllValues
        { get { UInt32 values = 0; foreach (ColumnEntry info in items) { values |= info.Flag; } return values; } }

        internal void PositionBelow(Button button)
        { Location = button.PointToScreen(new Point(button.ClientRectangle.Left, button.ClientRectangle.Bottom)); }

        internal void AddEntry(UInt32 value, String text, String tooltip = "")
        { items.Add(new ColumnEntry { Flag = value, Label = text, ToolTipText = tooltip }); }

        List<ColumnEntry> items = new List<ColumnEntry>();

        /// <summary>
        /// Rebuilds the list from items and then sizes the form. The height is the select-all box's
        /// position plus its height, plus the list's preferred height, plus a 4-pixel margin. With
        /// no entries the designer size is kept.
        /// </summary>
        private void Visibility_Load(object sender, EventArgs e)
        {
            checkedListBox1.Items.Clear();
            foreach (ColumnEntry info in items)
            { AddChild(info); }
            AdjustChildren();
            if (checkedListBox1.Items.Count > 0)
            {
                Size size = checkedListBox1.GetPreferredSize(default(Size));
                Height = checkedAllItemsBox1.Location.Y + checkedAllItemsBox1.DisplayRectangle.Height + size.Height + 4;
                Width = size.Width;
            }
            prepared = true;
        }

        internal void SetTooltipActive(Boolean value)
        {
            betterToolTip1.Active = value;
            checkedListBox1.SetActive(value);
        }

        /// <summary>
        /// Links the select-all box to this list through delegates, so the box can work out its own
        /// three-way state from the item count and the checked count.
        /// </summary>
        private void AdjustChildren()
        {
            checkedAllItemsBox1.GetItemCount = () => checkedListBox1.Items.Count;
            checkedAllItemsBox1.GetCheckedCount = () => CheckedItemCount;
            checkedAllItemsBox1.SetAllChecked = CheckAll;
            checkedAllItemsBox1.Text = StringTable.GetString334();
            checkedAllItemsBox1.RefreshState(false);
        }

        private void AddChild(ColumnEntry info)
        {
            checkedListBox1.Items.Add(info, (CheckedFlags & info.Flag) != 0 ? CheckState.Checked : CheckState.Unchecked);
        }

        /// <summary>
        /// Set while CheckAll changes many items, so the ItemCheck handler skips its per-item flag
        /// updates and events.
        /// </summary>
        BusyFlag busy = new BusyFlag();

        private void CheckAll(Boolean value)
        {
            busy.SetBusy(true);

            CheckState checkState = value ? CheckState.Checked : CheckState.Unchecked;

            for (int index = 0; index < checkedListBox1.Items.Count; index++)
            { checkedListBox1.SetItemCheckState(index, checkState); }

            // The mask is set here in one step, because the per-item handler was suppressed during
            // the loop above.
            CheckedFlags = value ? AllValues : 0;
            busy.SetBusy(false);
            OnSelectionChanged();
        }

        /// <summary>
        /// Counts the set bits in CheckedFlags by shifting a one-bit probe across all 32 positions.
        /// After 0x80000000 the shift overflows to 0 and the item &gt; 0 test ends the loop. For
        /// 0xB the count is 3.
        /// </summary>
        private Int32 CheckedItemCount
        {
            get
            {
                Int32 count = 0;
                for (UInt32 item = 1; item > 0 && item <= 0x80000000; item <<= 1)
                {
                    if ((item & CheckedFlags) != 0)
                        count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Copies a single user toggle into CheckedFlags, taking the entry from the list's selected
        /// item, then refreshes the select-all box and raises SelectionChanged. An indeterminate
        /// new state changes no bits.
        /// </summary>
        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (IsPrepared)
            {
                if (!busy.IsBusy())
                {
                    ColumnEntry info = (ColumnEntry)((CheckedListBox)sender).SelectedItem;

                    if (info != null)
                    {
                        if (e.NewValue == CheckState.Checked)
                        {
                            CheckedFlags |= info.Flag;
                        }
                        else if (e.NewValue == CheckState.Unchecked)
                        {
                            CheckedFlags &= ~info.Flag;
                        }

                        checkedAllItemsBox1.RefreshState(false);
                        OnSelectionChanged();
                    }
                }
            }
        }

        private void ColumnsPopup_Deactivate(object sender, EventArgs e)
        {
            Close();
        }

        private void checkedListBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        internal event EventHandler<EventArgs> SelectionChanged;

        private void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, new EventArgs());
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
            groupBox1 = new GroupBox();
            checkedAllItemsBox1 = new AllItemsCheckBox();
            checkedListBox1 = new ToolTipCheckedListBox();
            betterToolTip1 = new BetterToolTip(components);
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupBox1.BackColor = SystemColors.Control;
            groupBox1.Controls.Add(checkedAllItemsBox1);
            groupBox1.Controls.Add(checkedListBox1);
            groupBox1.Location = new Point(1, -6);
            groupBox1.Name = StringTable.GetString335();
            groupBox1.Size = new Size(108, 168);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            // 
            // checkedAllItemsBox1
            // 
            checkedAllItemsBox1.Location = new Point(5, 9);
            checkedAllItemsBox1.Name = StringTable.GetString336();
            checkedAllItemsBox1.Size = new Size(97, 15);
            checkedAllItemsBox1.TabIndex = 0;
            checkedAllItemsBox1.Text = StringTable.GetString337();
            checkedAllItemsBox1.ThreeState = true;
            betterToolTip1.SetToolTip(checkedAllItemsBox1, StringTable.GetString338());
            checkedAllItemsBox1.UseVisualStyleBackColor = true;
            checkedAllItemsBox1.KeyDown += new KeyEventHandler(checkedListBox1_KeyDown);
            // 
            // checkedListBox1
            // 
            checkedListBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            checkedListBox1.BackColor = SystemColors.Control;
            checkedListBox1.BorderStyle = BorderStyle.None;
            checkedListBox1.CheckOnClick = true;
            checkedListBox1.FormattingEnabled = true;
            checkedListBox1.Location = new Point(4, 27);
            checkedListBox1.Name = StringTable.GetString339();
            checkedListBox1.Size = new Size(100, 135);
            checkedListBox1.TabIndex = 1;
            checkedListBox1.ItemCheck += new ItemCheckEventHandler(checkedListBox1_ItemCheck);
            checkedListBox1.KeyDown += new KeyEventHandler(checkedListBox1_KeyDown);
            // 
            // ColumnsPopup
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(109, 162);
            Controls.Add(groupBox1);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = StringTable.GetString340();
            StartPosition = FormStartPosition.Manual;
            Text = StringTable.GetString340();
            Deactivate += new EventHandler(ColumnsPopup_Deactivate);
            Load += new EventHandler(Visibility_Load);
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
        }

        internal class IndexEventArgs : EventArgs
        {
            internal IndexEventArgs(Int32 index)
            { _Index = index; }

            private readonly Int32 _Index; internal Int32 Index { get { return _Index; } }
        }

        private class ColumnEntry : IToolTipDisplayer
        {
            internal UInt32 Flag;
            internal String Label;
            internal String ToolTipText;

            public String GetToolTipText()
            {
                return ToolTipText;
            }

            public override String ToString()
            {
                return Label;
            }
        }
    }
}
