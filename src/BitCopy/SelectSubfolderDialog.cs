/*
 * A dialog for picking a folder beneath a fixed root. OpenFor loads the SubfolderTreeView and
 * subscribes to its path changes. Each change updates the read-only path box and is passed on to
 * this dialog's own subscribers. SelectedPath gives the tree's full path while the dialog is open
 * and the path captured in OnFormClosing afterwards, and Reload rebuilds the tree while keeping
 * that selection.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using App.Binding;
using Localization;
using Support;

namespace BitCopy
{
    public class SelectSubfolderDialog : Form
    {
        public SelectSubfolderDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The handler is attached after LoadFolder, so the selection made during loading reaches
        /// neither the path box nor this dialog's subscribers. Only later changes do.
        /// </summary>
        internal void OpenFor(string rootFolder, string selectedSubPath, string usage = "")
        {
            if (!TextHelper.IsNullOrWhiteSpace(usage))
                this.Text = StringTable.fqh() + usage.ToLower();
            this.folderTree.LoadFolder(rootFolder, selectedSubPath);
            this.folderTree.AddPathChangedHandler(this.TreePathChanged);
        }

        #region Events

        /// <summary>
        /// Subscribes without a lock. The combined delegate is stored only if the field still holds
        /// the value that was read; otherwise the loop reads the newer value and tries again.
        /// </summary>
        internal void AddPathChangedHandler(EventHandler<PathEventArgs> value)
        {
            EventHandler<PathEventArgs> handler2;
            EventHandler<PathEventArgs> eh = this.pathChanged;
            do
            {
                handler2 = eh;
                EventHandler<PathEventArgs> value2 = (EventHandler<PathEventArgs>)(Delegate.Combine(handler2, value));
                eh = System.Threading.Interlocked.CompareExchange(ref this.pathChanged, value2, handler2);
            }
            while (eh != handler2);
        }

        /// <summary>
        /// Uses the same retry loop as AddPathChangedHandler. Removing a handler that was never
        /// added leaves the list unchanged.
        /// </summary>
        internal void RemovePathChangedHandler(EventHandler<PathEventArgs> value)
        {
            EventHandler<PathEventArgs> handler2;
            EventHandler<PathEventArgs> eh = this.pathChanged;
            do
            {
                handler2 = eh;
                EventHandler<PathEventArgs> value2 = (EventHandler<PathEventArgs>)(Delegate.Remove(handler2, value));
                eh = System.Threading.Interlocked.CompareExchange(ref this.pathChanged, value2, handler2);
            }
            while (eh != handler2);
        }

        private EventHandler<PathEventArgs> pathChanged;

        private void OnPathChanged(PathEventArgs e)
        {
            this.pathChanged?.Invoke(this, e);
        }

        private void TreePathChanged(object s, PathEventArgs e)
        {
            // e.Path() is relative to the root, so selecting the root node itself shows the root
            // followed by a bare separator.
            this.pathTextBox.Text = this.folderTree.RootPath() + Path.DirectorySeparatorChar + e.Path();
            this.OnPathChanged(e);
        }

        #endregion

        /// <summary>
        /// The tree's path, kept when the dialog closes: Mono lets a closed modal dialog's handles
        /// go, and the tree's selection with them.
        /// </summary>
        internal string SelectedPath()
        {
            return this.closedPath ?? this.folderTree.SelectedPath();
        }

        private string closedPath;

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The path is captured before closing, and from then on SelectedPath returns it
            // instead of asking the tree.
            this.closedPath = this.folderTree.SelectedPath();
            base.OnFormClosing(e);
        }

        #region Events Raising

        private void DialogLoad(object sender, EventArgs e)
        {
            Utilities.KeepOnScreen(this);
        }

        private void OpenButtonClick(object sender, EventArgs e)
        {
            Utilities.OpenPathInExplorer(this.SelectedPath());
        }

        /// <summary>
        /// Double click accepts the selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeMouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.okButton.PerformClick();
        }

        /// <summary>
        /// reload the tree and keep the selection
        /// </summary>
        private void ReloadButtonClick(object sender, EventArgs e)
        {
            string selectedPath = this.SelectedPath();
            string rootPath = folderTree.RootPath();
            if (selectedPath.StartsWith(rootPath))
            {
                // The root plus one separator is cut off to get the relative path. For example,
                // root D:\Data with selection D:\Data\a\b reloads with a\b. A selection of the
                // root itself reloads with an empty sub-path, which selects the root again.
                folderTree.LoadFolder(rootPath, selectedPath.Substring(rootPath.Length + 1));
            }
        }

        #endregion

        #region Other codes

        private System.ComponentModel.IContainer components;
        private SubfolderTreeView folderTree;
        private TextBox pathTextBox;
        private Panel bottomPanel;
        private Button cancelButton;
        private Button okButton;
        private Button openButton;
        private Button reloadButton;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK and Cancel close the form through their DialogResult values and also serve as its
        /// Accept and Cancel buttons. The manual start position is adjusted by KeepOnScreen when
        /// the form loads.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pathTextBox = new TextBox();
            this.bottomPanel = new Panel();
            this.reloadButton = new Button();
            this.openButton = new Button();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.folderTree = new SubfolderTreeView();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            this.pathTextBox.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.pathTextBox.Location = new System.Drawing.Point(4, 6);
            this.pathTextBox.Name = StringTable.fst();
            this.pathTextBox.ReadOnly = true;
            this.pathTextBox.Size = new System.Drawing.Size(242, 20);
            this.pathTextBox.TabIndex = 0;
            this.bottomPanel.Controls.Add(this.reloadButton);
            this.bottomPanel.Controls.Add(this.openButton);
            this.bottomPanel.Controls.Add(this.cancelButton);
            this.bottomPanel.Controls.Add(this.okButton);
            this.bottomPanel.Controls.Add(this.pathTextBox);
            this.bottomPanel.Dock = DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 400);
            this.bottomPanel.Name = StringTable.fsu();
            this.bottomPanel.Size = new System.Drawing.Size(483, 31);
            this.bottomPanel.TabIndex = 1;
            this.reloadButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.reloadButton.AutoSize = true;
            this.reloadButton.Location = new System.Drawing.Point(252, 5);
            this.reloadButton.Name = StringTable.fsv();
            this.reloadButton.Size = new System.Drawing.Size(54, 23);
            this.reloadButton.TabIndex = 1;
            this.reloadButton.Text = StringTable.fsw();
            this.reloadButton.UseVisualStyleBackColor = true;
            this.reloadButton.Click += new System.EventHandler(this.ReloadButtonClick);
            this.openButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.openButton.AutoSize = true;
            this.openButton.Location = new System.Drawing.Point(310, 5);
            this.openButton.Name = StringTable.fsx();
            this.openButton.Size = new System.Drawing.Size(52, 23);
            this.openButton.TabIndex = 2;
            this.openButton.Text = StringTable.fsy();
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new System.EventHandler(this.OpenButtonClick);
            this.cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(425, 5);
            this.cancelButton.Name = StringTable.fme();
            this.cancelButton.Size = new System.Drawing.Size(54, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = StringTable.fmf();
            this.cancelButton.UseVisualStyleBackColor = true;
            this.okButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(367, 5);
            this.okButton.Name = StringTable.fsz();
            this.okButton.Size = new System.Drawing.Size(54, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = StringTable.fta();
            this.okButton.UseVisualStyleBackColor = true;

            this.folderTree.BackColor = System.Drawing.SystemColors.Control;
            this.folderTree.Dock = DockStyle.Fill;
            this.folderTree.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.folderTree.HideSelection = false;
            this.folderTree.HotTracking = true;
            this.folderTree.ImageIndex = 0;
            this.folderTree.ItemHeight = 20;
            this.folderTree.Location = new System.Drawing.Point(0, 0);
            this.folderTree.Name = StringTable.ftb();
            this.folderTree.SelectedImageIndex = 0;
            this.folderTree.Size = new System.Drawing.Size(483, 400);
            this.folderTree.TabIndex = 0;
            this.folderTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TreeMouseDoubleClick);

            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(483, 431);
            this.Controls.Add(this.folderTree);
            this.Controls.Add(this.bottomPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = StringTable.ftc();
            this.StartPosition = FormStartPosition.Manual;
            this.Text = StringTable.ftd();
            this.Load += new System.EventHandler(this.DialogLoad);
            this.bottomPanel.ResumeLayout(false);
            this.bottomPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
