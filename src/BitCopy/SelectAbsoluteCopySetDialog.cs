/*
 * Presents a modal dialog that lists absolute copy sets in a grid. OK and Cancel carry their
 * DialogResult values, so ShowDialog returns OK or Cancel, and Enter and Escape trigger those
 * buttons. On load the dialog re-centers itself when its saved bounds are off screen, lays out the
 * grid and preselects the last absolute schedule group from the registry. After the dialog closes,
 * the caller reads GetCopySets.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Support;

namespace BitCopy
{
    /// <summary>
    /// Select from copy sets which to make your selection if not clear
    /// </summary>
    public class SelectAbsoluteCopySetDialog : BaseForm
    {
        // ------------------------------------------------------------
        // Member Variables
        // ------------------------------------------------------------

        #region Member Variables

        private System.ComponentModel.IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private AbsoluteCopySetsGridView gridSets;
        /// <summary>
        /// Label
        /// </summary>
        private Label label;

        #endregion

        // ------------------------------------------------------------
        // Constructor
        // ------------------------------------------------------------

        #region Constructor

        /// <summary>
        /// Create the view
        /// </summary>
        public SelectAbsoluteCopySetDialog()
        {
            InitializeComponent();
        }

        #endregion

        // ------------------------------------------------------------
        // Properties
        // ------------------------------------------------------------

        #region Properties

        /// <summary>
        /// Return the copy sets
        /// </summary>
        internal List<AbsoluteCopySet> GetCopySets()
        {
            // Returns the grid's Items list as the grid holds it; which sets it contains is
            // decided by the grid.
            return gridSets.Items;
        }

        #endregion

        // ------------------------------------------------------------
        // Events
        // ------------------------------------------------------------

        #region Events

        /// <summary>
        /// Load the dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoad(object sender, EventArgs e)
        {
            // If Utilities.IsOnScreen does not accept the form's current bounds, the dialog is
            // moved to the center of its parent.
            if (!Utilities.IsOnScreen(new Rectangle(Location, Size), 1))
            {
                CenterToParent();
            }

            // set up grid view
            gridSets.LayoutView();
            gridSets.SelectID(CopyScheduler.CopyRegistry.LastAbsoluteScheduleGroup);

            // set up settings
            ApplyToolTipSetting();
        }

        #endregion

        // ---------------------------------------------
        // Methods
        // ---------------------------------------------

        #region Methods

        /// <summary>
        /// Adjust view for tool tips
        /// </summary>
        internal void ApplyToolTipSetting()
        {
            // Grid cell tool tips follow the same ShowTrayNotifications setting used by the
            // scheduler grid.
            gridSets.ShowCellToolTips = CopyScheduler.Config.ShowTrayNotifications;
        }
        
        #endregion

        // ------------------------------------------------------------
        // Initialization
        // ------------------------------------------------------------

        #region Initialization

        /// <summary>
        /// Clean up 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so this branch is skipped
            // unless it is set elsewhere.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// Initialize this component
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gridSets = new BitCopy.AbsoluteCopySetsGridView();
            this.label = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridSets)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(222, 232);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(303, 232);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // gridSets
            // 
            this.gridSets.AllowUserToAddRows = false;
            this.gridSets.AllowUserToDeleteRows = false;
            this.gridSets.AllowUserToResizeRows = false;
            this.gridSets.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridSets.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.gridSets.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridSets.Location = new System.Drawing.Point(6, 32);
            this.gridSets.MultiSelect = false;
            this.gridSets.Name = "gridSets";
            this.gridSets.RowHeadersVisible = false;
            this.gridSets.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gridSets.Size = new System.Drawing.Size(372, 187);
            this.gridSets.StandardTab = true;
            this.gridSets.TabIndex = 1;
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(8, 10);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(190, 13);
            this.label.TabIndex = 0;
            this.label.Text = "Select the copy set or sets you wish";
            // 
            // SelectAbsoluteCopySetDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 261);
            this.Controls.Add(this.label);
            this.Controls.Add(this.gridSets);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "SelectAbsoluteCopySetDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Copy Set";
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.gridSets)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
