/*
 * Hosts the run summary grid under a title label and an open button, and decides when the grid
 * must reload. SetRun resolves the passed node to its root copy node and reloads only when that
 * root's target differs from the run already shown; group roots show a directory title and an
 * empty grid. RefreshIfSameRun reloads the grid when a change concerns the shown run, and the open
 * button opens the grid's current job or beeps when there is none.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Localization;
using Support;
using App.Binding;

namespace BitCopy
{
    public class CopyRunSummaryPanel : UserControl
    {
        /// <summary>
        /// Root copy node of the run on display, or null; its target is what SetRun and
        /// RefreshIfSameRun compare against.
        /// </summary>
        private ReminderNode currentRun;
        private IContainer components;
        private Button openButton;
        private ToolTip toolTip;
        private StableLabel titleLabel;
        private CopyRunSummaryGridView grid;
        public CopyRunSummaryPanel()
        {
            InitializeComponent();
        }
        internal void ReloadRun()
        {
            ReminderNode previous = currentRun;
            // Clearing first makes currentRun null, so the second call passes the target check and
            // forces a full reload of the same run.
            SetRun(null);
            SetRun(previous);
        }
        internal void SetRun(ReminderNode node)
        {
            // Works on the resolved GetRootCopyNode node, not the one passed in, so different nodes for
            // one job compare as the same run.
            ReminderNode run = node?.GetRootCopyNode();
            if (run == null)
            {
                currentRun = null;
                titleLabel.Text = StringTable.NoRunText();
                grid.SetRun(null);
            }
            else
            {
                // Same target as the run already shown means nothing to do, so repeated selection
                // of one run does not rebuild the grid.
                if (currentRun == null || run.GetTarget() != currentRun.GetTarget())
                {
                    currentRun = run;
                    if (run.IsGroup())
                    {
                        // Group runs are remembered as current but show no jobs.
                        titleLabel.Text = StringTable.DirectoryCopyText();
                        grid.SetRun(null);
                        return;
                    }
                    titleLabel.Text = StringTable.RunTextPrefix() + run.GetDisplayPath();
                    grid.SetRun(currentRun);
                    CopyJournalView.Current?.RefreshJournal();
                }
            }
        }
        internal void ConfigureColumns()
        {
            grid.ConfigureColumns();
        }
        internal void CheckRunChanged(ReminderNode node)
        {
            if (node != null && currentRun != null)
            {
                object target = node.GetTarget();
                currentRun.GetTarget();
            }
        }
        internal void RefreshIfSameRun(ReminderNode node)
        {
            // Reloads the grid only when the changed node shares the shown run's target; other
            // nodes are ignored. A copy set's run wraps a copy of its root, so sets compare by Id.
            if (node != null && currentRun != null && RunKey(node).Equals(RunKey(currentRun)))
                grid.SetRun(currentRun);
        }
        private static object RunKey(ReminderNode node)
        {
            return node.GetTarget() is CopySet copySet ? copySet.Root.Id : node.GetTarget();
        }
        internal void ApplyToolTipSettings()
        {
            // One configuration setting turns on both the button tooltips and the grid's cell
            // tooltips.
            toolTip.Active = grid.ShowCellToolTips = CopyScheduler.Config.ShowTrayNotifications;
        }
        internal void SelectItem(CopyItem2 item)
        {
            grid.SelectItem(item);
        }
        internal void RefreshVisibility()
        {
            grid.RefreshVisibility();
        }
        private void OpenButton_Click(object sender, EventArgs e)
        {
            CopyItem2 current = grid.GetCurrentItem();
            if (current != null)
            {
                MainForm.Instance.ShowCopyItem(current);
            }
            else
                CopyScheduler.BeepNotice(true);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle cellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle2 = new DataGridViewCellStyle();
            openButton = new Button();
            titleLabel = new StableLabel();
            toolTip = new ToolTip(components);
            grid = new CopyRunSummaryGridView();
            ((ISupportInitialize) (grid)).BeginInit();
            SuspendLayout();
            openButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            openButton.AutoSize = true;
            openButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            openButton.Location = new System.Drawing.Point(209, 5);
            openButton.Name = StringTable.OpenButtonName();
            openButton.Size = new System.Drawing.Size(85, 23);
            openButton.TabIndex = 1;
            openButton.Text = StringTable.OpenButtonText();
            toolTip.SetToolTip(openButton, StringTable.OpenButtonTip());
            openButton.UseVisualStyleBackColor = true;
            openButton.Click += new System.EventHandler(OpenButton_Click);
            titleLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            titleLabel.AutoEllipsis = true;
            titleLabel.Location = new System.Drawing.Point(0, 8);
            titleLabel.Name = StringTable.TitleLabelName();
            titleLabel.Size = new System.Drawing.Size(208, 16);
            titleLabel.TabIndex = 0;
            titleLabel.Text = StringTable.NoRunText();
            titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grid.BackgroundColor = System.Drawing.SystemColors.Control;
            grid.CellBorderStyle = DataGridViewCellBorderStyle.None;
            cellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle1.BackColor = System.Drawing.SystemColors.Control;
            cellStyle1.Font = new System.Drawing.Font(StringTable.GridFontName(), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte) 0);
            cellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            cellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle1.WrapMode = DataGridViewTriState.False;
            grid.ColumnHeadersDefaultCellStyle = cellStyle1;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            cellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle2.BackColor = System.Drawing.SystemColors.Control;
            cellStyle2.Font = new System.Drawing.Font(StringTable.GridFontName(), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte) 0);
            cellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle2.WrapMode = DataGridViewTriState.False;
            grid.DefaultCellStyle = cellStyle2;
            grid.Location = new System.Drawing.Point(0, 34);
            grid.MultiSelect = false;
            grid.Name = StringTable.GridName();
            grid.RowHeadersVisible = false;
            grid.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.Empty;
            grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            grid.Size = new System.Drawing.Size(298, 321);
            grid.StandardTab = true;
            grid.TabIndex = 2;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(grid);
            Controls.Add(openButton);
            Controls.Add(titleLabel);
            MinimumSize = new System.Drawing.Size(300, 0);
            Name = StringTable.PanelName();
            Size = new System.Drawing.Size(300, 358);
            ((ISupportInitialize) (grid)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
