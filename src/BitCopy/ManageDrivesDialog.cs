/*
 * Shows registered storages in the upper grid and unregistered drives in the lower one, and
 * enables the Edit, Remove and Add buttons only when the current selection allows them. An add or
 * remove goes through CopyScheduler.CopyRegistry and publishes status when the registry call
 * succeeds. After each add or remove, both grids are reloaded and a row is reselected. Callers set
 * pick mode and the initial item before showing the dialog, and read GetSelectedItem after it
 * closes.
 */
using System;
using System.Windows.Forms;
using Localization;
using Support;

namespace BitCopy
{
    /// <summary>
    /// Lists the registered storages and the lettered drives not yet registered: registers a
    /// drive as a storage, edits or removes a storage, and in pick mode hands back the chosen one.
    /// </summary>
    public class ManageDrivesDialog : BaseForm
    {
        private System.ComponentModel.IContainer components;
        private FileStorageGridView storageGrid;
        private MappedDrivesGridView drivesGrid;
        private Label drivesLabel;
        private Button editButton;
        private Button removeButton;
        private Button addButton;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// Read only in OnLoad, so it must be set before the dialog is shown.
        /// </summary>
        private bool pickMode;

        /// <summary>
        /// Used both ways: OnLoad selects it, and OK overwrites it with the current row. After
        /// Cancel it still holds the value passed to SetSelectedItem.
        /// </summary>
        private CopyItem selectedItem;

        public ManageDrivesDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In pick mode the dialog can be cancelled; otherwise it only closes.
        /// </summary>
        internal void SetPickMode(bool pick)
        {
            pickMode = pick;
        }

        /// <summary>The storage to select when the dialog opens.</summary>
        internal void SetSelectedItem(CopyItem item)
        {
            selectedItem = item;
        }

        /// <summary>The storage current when OK was clicked; null when none was.</summary>
        internal CopyItem GetSelectedItem()
        {
            return selectedItem;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            Utilities.KeepOnScreen(this);
            cancelButton.Visible = pickMode;
            // Without pick mode, Escape clicks OK, which also runs OkButton_Click. OK then moves
            // into the hidden Cancel button's slot at the right edge.
            CancelButton = pickMode ? cancelButton : okButton;
            if (!pickMode)
            {
                okButton.Left = cancelButton.Left;
            }
            storageGrid.SetUpColumns();
            drivesGrid.SetupColumns();
            ReloadGrids(selectedItem);
        }

        /// <summary>
        /// Both grids are refilled because one registry change can affect both lists. The buttons
        /// are recomputed last because they read both selections.
        /// </summary>
        private void ReloadGrids(CopyItem item)
        {
            storageGrid.ReloadItems();
            storageGrid.SelectItem(item);
            drivesGrid.ReloadDrives();
            UpdateButtons();
        }

        /// <summary>
        /// A storage that a copy set or link uses cannot be removed.
        /// </summary>
        private void UpdateButtons()
        {
            CopyItem item = storageGrid.GetCurrentItem();
            editButton.Enabled = item != null;
            removeButton.Enabled = item != null && !CopyScheduler.CopyRegistry.IsReferencedByAnyEntry(item);
            addButton.Enabled = drivesGrid.GetCurrentDrive() != null;
        }

        private void Grid_SelectionChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void DrivesGrid_SelectedDriveChanged(object sender, MappedDriveEventArgs e)
        {
            UpdateButtons();
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            // Only the button states are recomputed afterwards; the grids are not reloaded.
            storageGrid.OpenCurrentItem();
            UpdateButtons();
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            // The current item is non-null here because Remove is enabled only with a selection.
            // Status is published only when the registry reports a removal, while the grids reload
            // either way with no row forced.
            if (CopyScheduler.CopyRegistry.RemoveEntry(storageGrid.GetCurrentItem()))
            {
                CopyScheduler.PublishStatus();
            }
            ReloadGrids(null);
        }

        /// <summary>
        /// Registers the drive selected below as a storage and selects it above. A drive that
        /// is neither fixed nor a network drive cannot be registered.
        /// </summary>
        private void AddButton_Click(object sender, EventArgs e)
        {
            // GetCurrentDrive cannot be null because Add is enabled only with a drive selected. A
            // null result leaves the registry and grids untouched and only beeps.
            CopyItem item = CopyScheduler.CopyRegistry.OpenEntry(drivesGrid.GetCurrentDrive().RootPath, true);
            if (item == null)
            {
                DialogHelper.Beep(this);
                return;
            }
            CopyScheduler.PublishStatus();
            ReloadGrids(item);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            selectedItem = storageGrid.GetCurrentItem();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the dialog's CancelButton to Cancel, which OnLoad may rebind to OK once pick mode
        /// is known.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            storageGrid = new FileStorageGridView();
            drivesGrid = new MappedDrivesGridView();
            drivesLabel = new Label();
            editButton = new Button();
            removeButton = new Button();
            addButton = new Button();
            okButton = new Button();
            cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)storageGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)drivesGrid).BeginInit();
            SuspendLayout();
            // 
            // storageGrid
            // 
            storageGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            storageGrid.Location = new System.Drawing.Point(12, 12);
            storageGrid.MultiSelect = false;
            storageGrid.ReadOnly = true;
            storageGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            storageGrid.Size = new System.Drawing.Size(456, 200);
            storageGrid.TabIndex = 0;
            storageGrid.SelectionChanged += Grid_SelectionChanged;
            // 
            // editButton
            // 
            editButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            editButton.Location = new System.Drawing.Point(312, 218);
            editButton.Size = new System.Drawing.Size(75, 23);
            editButton.TabIndex = 1;
            editButton.Text = StringTable.EditButtonText();
            editButton.UseVisualStyleBackColor = true;
            editButton.Click += EditButton_Click;
            // 
            // removeButton
            // 
            removeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            removeButton.Location = new System.Drawing.Point(393, 218);
            removeButton.Size = new System.Drawing.Size(75, 23);
            removeButton.TabIndex = 2;
            removeButton.Text = StringTable.RemoveButtonText();
            removeButton.UseVisualStyleBackColor = true;
            removeButton.Click += RemoveButton_Click;
            // 
            // drivesLabel
            // 
            drivesLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            drivesLabel.AutoSize = true;
            drivesLabel.Location = new System.Drawing.Point(12, 254);
            drivesLabel.TabIndex = 3;
            drivesLabel.Text = StringTable.UnregisteredDrivesLabel();
            // 
            // addButton
            // 
            addButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            addButton.Location = new System.Drawing.Point(393, 249);
            addButton.Size = new System.Drawing.Size(75, 23);
            addButton.TabIndex = 4;
            addButton.Text = StringTable.AddButtonText();
            addButton.UseVisualStyleBackColor = true;
            addButton.Click += AddButton_Click;
            // 
            // drivesGrid
            // 
            drivesGrid.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            drivesGrid.Location = new System.Drawing.Point(12, 278);
            drivesGrid.MultiSelect = false;
            drivesGrid.ReadOnly = true;
            drivesGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            drivesGrid.Size = new System.Drawing.Size(456, 100);
            drivesGrid.TabIndex = 5;
            drivesGrid.SelectedDriveChanged += DrivesGrid_SelectedDriveChanged;
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new System.Drawing.Point(312, 385);
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 6;
            okButton.Text = StringTable.OkButtonText();
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(393, 385);
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 7;
            cancelButton.Text = StringTable.CancelButtonText();
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // ManageDrivesDialog
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(480, 420);
            Controls.Add(storageGrid);
            Controls.Add(editButton);
            Controls.Add(removeButton);
            Controls.Add(drivesLabel);
            Controls.Add(addButton);
            Controls.Add(drivesGrid);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(400, 380);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = StringTable.ManageDrivesTitle();
            Load += OnLoad;
            ((System.ComponentModel.ISupportInitialize)storageGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)drivesGrid).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
