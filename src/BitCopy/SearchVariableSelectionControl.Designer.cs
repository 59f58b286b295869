using System.Linq;
using System.Windows.Forms;
using App.Binding;
using FilterColumn = App.Tree.ColumnFilters.FilterColumn;

namespace BitCopy
{
    public partial class SearchVariableSelectionControl
    {
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox;
        private ToolTipCheckedListBox lbSelectedVariables;

        public SearchVariableSelectionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Caption above the list.
        /// </summary>
        internal string VariableGroup
        {
            get { return groupBox.Text; }
            set { groupBox.Text = value; }
        }

        /// <summary>
        /// Adds the column, or only sets its check state when a column of that name is listed
        /// already.
        /// </summary>
        internal void AddVariable(FilterColumn variable, bool isChecked)
        {
            FilterColumn listed = FindVariable(variable.Name);
            if (listed == null)
            {
                lbSelectedVariables.Items.Add(variable, isChecked);
            }
            else
            {
                lbSelectedVariables.SetItemChecked(lbSelectedVariables.Items.IndexOf(listed), isChecked);
            }
        }

        /// <summary>
        /// The listed column of that name, checked or not, ignoring case; null if none.
        /// </summary>
        internal FilterColumn FindVariable(string name)
        {
            return AllListedVariables.FirstOrDefault(variable => TextHelper.AreEqual(variable.Name, true, name));
        }

        internal void SetTooltipActive(bool value)
        {
            lbSelectedVariables.SetActive(value);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox = new GroupBox();
            this.lbSelectedVariables = new ToolTipCheckedListBox();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.lbSelectedVariables);
            this.groupBox.Dock = DockStyle.Fill;
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Size = new System.Drawing.Size(138, 176);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            // 
            // lbSelectedVariables
            // 
            this.lbSelectedVariables.CheckOnClick = true;
            this.lbSelectedVariables.Dock = DockStyle.Fill;
            this.lbSelectedVariables.FormattingEnabled = true;
            this.lbSelectedVariables.IntegralHeight = false;
            this.lbSelectedVariables.TabIndex = 0;
            // 
            // SearchVariableSelectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox);
            this.Size = new System.Drawing.Size(138, 176);
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
