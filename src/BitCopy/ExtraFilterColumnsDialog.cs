/*
 * Lets the user pick which filter columns belong in SelectedColumns. The constructor restores the
 * form size from CopyScheduler.Config, and OnClosed saves it back. OnLoad fills varSelControl with
 * the built-in columns that are not in AvailableColumns, then with every selected column, and
 * OnNew adds numbered template columns. OnClosed rebuilds SelectedColumns from the items the
 * control reports as selected. The only button closes with DialogResult.Cancel, so the outcome is
 * read from SelectedColumns, not from the result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using App.Tree;
using App.Binding;
using BitCopy;
using Localization;
using Support;
using FilterColumn = App.Tree.ColumnFilters.FilterColumn;

namespace BitCopy {
public partial class ExtraFilterColumnsDialog : BaseForm {

    #region Private Data Members

    /// <summary>
    /// Built-in column names offered in the list; each is shown unless a hidden entry of the same
    /// name exists in AvailableColumns.
    /// </summary>
    string[] builtInColumnNames = new string[] {
        StringTable.icy(),
        StringTable.igp(),
        StringTable.igx(),
        StringTable.ihg(),
        StringTable.ihd(),
        StringTable.idc(),
        StringTable.idf(),
    };

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button buttOk;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Label labelDesc;
    private SearchVariableSelectionControl varSelControl;
    private Button buttAdd;
    private Label labelNewExtra;
    private BetterNumericUpDown nudNewExtra;

    #endregion

    public ExtraFilterColumnsDialog() : base() {
        InitializeComponent();

        Size = CopyScheduler.Config.ExtraFilterDialogSize;
    }

    private void OnLoad(object sender, EventArgs e) {
        foreach (var item in builtInColumnNames)
        {
            // A column object is created for every built-in name, even for names skipped below
            // because AvailableColumns already has them.
            var column = ColumnFilters.CreateColumn(item);
            // Matching is by name, case-insensitive, through FindColumn.
            bool active = FindColumn(SelectedColumns, item) != null;
            bool alreadyAvailable = FindColumn(AvailableColumns, item) != null;
            if (alreadyAvailable == false)
                varSelControl.AddVariable(column, active);
        }

        // Every entry of SelectedColumns is added as checked, including any not in the built-in
        // list.
        foreach (var item in SelectedColumns) {
            varSelControl.AddVariable(item, true);
        }

        // Repeats the designer's range, so new names run from the prefix plus 1 to the prefix plus
        // 99.
        nudNewExtra.Minimum = 1;
        nudNewExtra.Maximum = 99;

        varSelControl.SetTooltipActive(CopyScheduler.Config.ShowTrayNotifications);

        // Tooltips, both the control's and the form's, show only while ShowTrayNotifications is
        // on.
        toolTip.Active = CopyScheduler.Config.ShowTrayNotifications;
    }

    private void OnClosed(object sender, FormClosedEventArgs e)
    {
        CopyScheduler.Config.ExtraFilterDialogSize = Size;

        // SelectedColumns is rebuilt from the control's items on close; items whose name is in
        // AvailableColumns are left out.
        SelectedColumns = new List<FilterColumn>();
        foreach (var item in GetSelectedColumns())
        {
            if (AvailableColumns.Find(delegate (FilterColumn x)
            {
               return TextHelper.AreEqual(x.Name, true, item.Name);
            }) == null)
                AddSelectedColumn(item);
        }
    }

    private IEnumerable<FilterColumn> GetSelectedColumns()
    {
        // Yields whatever the control reports as selected; OnLoad and OnNew fill the control
        // through AddVariable.
        return varSelControl.SelectedVariables;
    }
    /// <summary>
    /// Marks the column and adds it once by name; items with SpecialName set are marked but not
    /// added.
    /// </summary>
    private void AddSelectedColumn(FilterColumn column) {
        column.IsCustom = true;
        if (FindColumn(SelectedColumns, column.Name) == null && column.SpecialName == false)
            SelectedColumns.Add(column);
    }
    /// <summary>
    /// Returns the first entry whose name equals name, ignoring case, or null when none does; used
    /// for both SelectedColumns and AvailableColumns.
    /// </summary>
    private FilterColumn FindColumn(List<FilterColumn> columns, string name)
    {
        return columns.Find(delegate (FilterColumn x)
        {
            return TextHelper.AreEqual(x.Name, true, name);
        });
    }

    private void OnNew(object sender, EventArgs e) {
        // The new name is the prefix plus the number, for example prefix plus 7; it must be new to
        // both the control and AvailableColumns.
        string newName = StringTable.imd() + nudNewExtra.Value;
        // The control is checked first, so a name present in both places gets the ime() message;
        // either failure returns focus to the number box so another number can be chosen.
        if (varSelControl.FindVariable(newName) != null)
        {
            ShowError(newName + StringTable.ime(), null, System.Windows.Forms.MessageBoxIcon.Hand);
            nudNewExtra.Focus();
            return;
        }
        else if (FindColumn(AvailableColumns, newName) != null)
        {
            ShowError(newName + StringTable.imf(), null, System.Windows.Forms.MessageBoxIcon.Hand);
            nudNewExtra.Focus();
            return;
        }
        FilterColumn newColumn = new FilterColumn(newName, ColumnFilters.FilterColumnKind.Template, false, false);

        // Added as checked, so unless it is unchecked again, OnClosed passes it to
        // AddSelectedColumn.
        varSelControl.AddVariable(newColumn, true);
    }

    #region Dispose

    /// <summary>
    /// Clears resources used by this form.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    #region Designer Logic

    /// <summary>
    /// Design form elements.
    /// </summary>
    private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        this.buttOk = new System.Windows.Forms.Button();
        this.toolTip = new System.Windows.Forms.ToolTip(this.components);
        this.labelDesc = new System.Windows.Forms.Label();
        this.varSelControl = new SearchVariableSelectionControl();
        this.buttAdd = new Button();
        this.labelNewExtra = new Label();
        this.nudNewExtra = new BetterNumericUpDown();
        ((System.ComponentModel.ISupportInitialize)(this.nudNewExtra)).BeginInit();
        this.SuspendLayout();
        // 
        // buttOk
        // 
        this.buttOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.buttOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.buttOk.Location = new System.Drawing.Point(214, 197);
        this.buttOk.Name = StringTable.gmr();
        this.buttOk.Size = new System.Drawing.Size(75, 23);
        this.buttOk.TabIndex = 5;
        this.buttOk.Text = StringTable.gms();
        this.buttOk.UseVisualStyleBackColor = true;
        // 
        // labelDesc
        // 
        this.labelDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.labelDesc.BackColor = System.Drawing.SystemColors.Info;
        this.labelDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.labelDesc.Location = new System.Drawing.Point(156, 32);
        this.labelDesc.Name = StringTable.img();
        this.labelDesc.Padding = new System.Windows.Forms.Padding(4);
        this.labelDesc.Size = new System.Drawing.Size(133, 111);
        this.labelDesc.TabIndex = 1;
        this.labelDesc.Text = StringTable.imh();
        this.labelDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // varSelControl
        // 
        this.varSelControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.varSelControl.Location = new System.Drawing.Point(12, 12);
        this.varSelControl.Name = StringTable.imi();
        this.varSelControl.Size = new System.Drawing.Size(138, 176);
        this.varSelControl.TabIndex = 0;
        this.varSelControl.VariableGroup = StringTable.gfu();

        this.buttAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.buttAdd.AutoSize = true;
        this.buttAdd.Location = new System.Drawing.Point(12, 197);
        this.buttAdd.Name = StringTable.imj();
        this.buttAdd.Size = new System.Drawing.Size(36, 23);
        this.buttAdd.TabIndex = 2;
        this.buttAdd.Text = StringTable.gwf();
        this.buttAdd.UseVisualStyleBackColor = true;
        this.buttAdd.Click += new System.EventHandler(this.OnNew);

        this.labelNewExtra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.labelNewExtra.AutoSize = true;
        this.labelNewExtra.Location = new System.Drawing.Point(50, 202);
        this.labelNewExtra.Name = StringTable.imk();
        this.labelNewExtra.Size = new System.Drawing.Size(103, 13);
        this.labelNewExtra.TabIndex = 3;
        this.labelNewExtra.Text = StringTable.imd();

        this.nudNewExtra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.nudNewExtra.Location = new System.Drawing.Point(152, 199);
        this.nudNewExtra.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
        this.nudNewExtra.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.nudNewExtra.Name = StringTable.iml();
        this.nudNewExtra.Size = new System.Drawing.Size(34, 20);
        this.nudNewExtra.TabIndex = 4;
        this.nudNewExtra.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.nudNewExtra.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
        // 
        // ExtraFilterColumnsDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.buttOk;
        this.ClientSize = new System.Drawing.Size(301, 224);
        this.Controls.Add(this.nudNewExtra);
        this.Controls.Add(this.labelNewExtra);
        this.Controls.Add(this.buttAdd);
        this.Controls.Add(this.varSelControl);
        this.Controls.Add(this.labelDesc);
        this.Controls.Add(this.buttOk);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(317, 218);
        this.Name = StringTable.imm();
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = StringTable.imn();
        this.FormClosed += new FormClosedEventHandler(this.OnClosed);
        this.Load += new System.EventHandler(this.OnLoad);
        ((System.ComponentModel.ISupportInitialize)(this.nudNewExtra)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
}
}
