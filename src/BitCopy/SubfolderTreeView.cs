/*
 * A tree view that shows the folders below a root and loads them lazily. Each folder node starts
 * with one untagged placeholder child, and OnBeforeExpand swaps it for the real subfolders, so
 * only opened branches are read from disk. Node paths are built from node texts relative to the
 * root, which is stored without a trailing separator. Selecting by path walks the tree through
 * FindNode, or else by expanding matching nodes. During that walk the BusyFlag mutes
 * OnAfterSelect, so a single path-changed event is raised at the end.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using App.Binding;
using Localization;
using Support;

namespace BitCopy
{
    /// <summary>
    /// You should NOT use this class directly.
    /// Instead, use the <see cref="BitCopy.SelectSubfolderDialog"/> class.
    /// </summary>
    public class SubfolderTreeView : BetterTreeView
    {
        string rootPath = string.Empty;

        /// <summary>
        /// The values are the positions of the four images named in InitializeComponent, so the two
        /// orders have to match.
        /// </summary>
        public enum TreeImageListIndex
        {
            Disk = 0,
            Network = 1,
            FolderClosed = 2,
            FolderOpen = 3
        }

        private ImageList imageList;
        private System.ComponentModel.IContainer components;

        public SubfolderTreeView()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubfolderTreeView));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            this.imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.htu()));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, StringTable.fpr());
            this.imageList.Images.SetKeyName(1, StringTable.fpt());
            this.imageList.Images.SetKeyName(2, StringTable.htv());
            this.imageList.Images.SetKeyName(3, StringTable.htw());
            this.BackColor = System.Drawing.SystemColors.Control;
            this.HideSelection = false;
            this.HotTracking = true;
            this.ImageIndex = 0;
            this.ImageList = this.imageList;
            this.ItemHeight = 20;
            this.LineColor = System.Drawing.Color.Black;
            this.SelectedImageIndex = 0;
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal void ReservedHook()
        {
        }

        internal void ApplyTooltipSetting()
        {
            // Node tooltips follow the tray-notification setting of the scheduler configuration.
            this.ShowNodeToolTips = CopyScheduler.Config.ShowTrayNotifications;
        }

        #region Fields/Properties

        /// <summary>
        /// Set by a mouse-down with more than one click. The next expand or collapse reported with
        /// that action is then cancelled once, so a double-click does not toggle the node.
        /// </summary>
        private bool doubleClicked;

        #endregion

        #region Events

        internal void AddPathChangedHandler(EventHandler<PathEventArgs> value)
        {
            EventHandler<PathEventArgs> handler2;
            EventHandler<PathEventArgs> eh = this.pathChanged;
            do
            {
                handler2  = eh;
                EventHandler<PathEventArgs> value2  = (EventHandler<PathEventArgs>)(Delegate.Combine(handler2 , value));
                eh = System.Threading.Interlocked.CompareExchange(ref this.pathChanged, value2 , handler2 );
            }
            while (eh != handler2 );
        }

        internal void RemovePathChangedHandler(EventHandler<PathEventArgs> value)
        {
            EventHandler <PathEventArgs> handler2;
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

        private void RaisePathChanged(string relativePath)
        {
            this.OnPathChanged(new PathEventArgs(relativePath));
        }

        private void RaisePathChanged(TreeNode node)
        {
            // A null node raises nothing.
            if (node != null)
            {
                this.RaisePathChanged(this.GetNodePath(node));
            }
        }

        #endregion

        internal string RootPath()
        {
            return this.rootPath;
        }

        void SetRootPath(string path)
        {
            this.rootPath = path;
        }

        internal void LoadFolder(string rootFolder, string selectedSubPath = "")
        {
            // The trailing separator is used for the availability check and the root node's text.
            // If the folder can't be reached, the current tree and root stay as they were.
            if (!rootFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                rootFolder += Path.DirectorySeparatorChar;
            if (!Utilities.IsPathAvailable(rootFolder, 5000)) return;
            // The root is kept without trailing separators; for example, D:\Data\ becomes D:\Data.
            // This is why child names are cut at RootPath().Length + 1.
            this.SetRootPath(rootFolder.TrimEnd(Path.DirectorySeparatorChar));
            this.Nodes.Clear();

            TreeNode rootNode = new TreeNode() { Text = rootFolder, Tag = new FolderNodeTag() };
            rootNode.ImageIndex = rootNode.SelectedImageIndex = (int)TreeImageListIndex.FolderOpen;
            this.Nodes.Add(rootNode);

            try
            {
                foreach (string folder in Directory.EnumerateDirectories(rootFolder, "*", System.IO.SearchOption.TopDirectoryOnly))
                {
                    TreeNode child = new TreeNode();
                    // For example, D:\Data\Photos gives the name Photos. Top-level folders skip
                    // the access probe that LoadSubfolders uses. An enumeration error leaves the
                    // root with the children added so far.
                    string name = child.Text = folder.Substring(this.RootPath().Length + 1);
                    child.ImageIndex = child.SelectedImageIndex = (int)TreeImageListIndex.FolderClosed;
                    child.Tag = new FolderNodeTag() { RelativePath = name, FolderName = name };
                    // The untagged placeholder marks a folder whose children are not loaded yet.
                    // OnBeforeExpand and FindNode recognise it as a single child with a null Tag.
                    child.Nodes.Add(new TreeNode(StringTable.fzi()));
                    rootNode.Nodes.Add(child);
                }
            }
            catch (Exception)
            {
            }

            if (!TextHelper.IsNullOrWhiteSpace(selectedSubPath))
                this.SelectPath(selectedSubPath);
            else
            {
                if (this.Nodes.Count > 0)
                {
                    this.SelectedNode = this.Nodes[0];
                    this.SelectedNode.Expand();
                }
            }
        }

        internal string SelectedPath()
        {
            if (this.SelectedNode == null)
                return string.Empty;

            // For the root node the relative path is empty, so the result ends with a separator.
            return this.RootPath() + Path.DirectorySeparatorChar + this.GetNodePath(this.SelectedNode);
        }

        internal void SetSelectedPath(string path)
        {
            this.SelectPath(path);
        }

        #region Events Raising

        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            if (this.doubleClicked && e.Action == TreeViewAction.Collapse)
            {
                e.Cancel = true;
                this.doubleClicked = false;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.doubleClicked = e.Clicks > 1;

            base.OnMouseDown(e);
        }

        bool manageUpdate = true;

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            if (this.doubleClicked && e.Action == TreeViewAction.Expand)
            {
                e.Cancel = true;
                this.doubleClicked = false;
            }
            else
            {
                // Only a lone untagged child counts as unloaded, so folders already loaded,
                // including empty ones, are not read again.
                if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
                {
                    // manageUpdate is false while SelectPath holds its own BeginUpdate, so this
                    // nested call does not end that update early.
                    if (this.manageUpdate)
                        this.BeginUpdate();
                    e.Node.Nodes.Clear();
                    this.LoadSubfolders(e.Node);
                    if (this.manageUpdate)
                        this.EndUpdate();
                }
            }
        }

        BusyFlag selecting = new BusyFlag();

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            // Selection set inside SelectPath raises nothing here; SelectPath raises the event
            // itself afterwards.
            if (!this.selecting.IsBusy())
                this.RaisePathChanged(e.Node);
            base.OnAfterSelect(e);
        }

        /// <summary>
        /// 展開
        /// </summary>
        /// <param name="e"></param>
        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);

            e.Node.ImageIndex = e.Node.SelectedImageIndex = (int)TreeImageListIndex.FolderOpen;
        }

        /// <summary>
        /// 折りたたみ
        /// </summary>
        /// <param name="e"></param>
        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);

            e.Node.ImageIndex = e.Node.SelectedImageIndex = (int)TreeImageListIndex.FolderClosed;
        }

        #endregion

        private string GetNodePath(TreeNode node)
        {
            string path = string.Empty;
            // Walks up to the root node, without including it, and joins the node texts with the
            // separator. A node under a and then b gives a\b, and the root gives an empty string.
            for (TreeNode current = node; current != null && current.Parent != null; current = current.Parent)
            {
                if (!TextHelper.IsNullOrEmpty(path))
                    path = Path.DirectorySeparatorChar + path;
                path = current.Text + path;
            }
            return path;
        }

        /// <summary>
        /// get sub-folders
        /// </summary>
        /// <param name="node"></param>
        private void LoadSubfolders(TreeNode node)
        {
            string relativePath = (node.Tag as FolderNodeTag).RelativePath;
            string folder = this.RootPath() + Path.DirectorySeparatorChar + relativePath;

            // The placeholder is removed before the existence check, so a folder that can't be
            // found stays without children after the message.
            node.Nodes.Clear();
            if (!Utilities.DirectoryExists(folder, -1))
            {
                DialogHelper.ShowMessage(this, StringTable.htx() + folder + StringTable.fqk(), null, StringTable.GetString10(), false);
                return;
            }

            try
            {
                foreach (string subfolder in Directory.EnumerateDirectories(folder, "*", System.IO.SearchOption.TopDirectoryOnly))
                {
                    try
                    {
                        // Subfolders where starting an enumeration throws are left out. An error
                        // from the outer enumeration keeps the children already added.
                        Directory.EnumerateDirectories(subfolder);
                    }
                    catch
                    {
                        continue;
                    }
                    string name = subfolder.Substring(folder.Length + 1);
                    TreeNode child = new TreeNode(name, (int)TreeImageListIndex.FolderClosed, (int)TreeImageListIndex.FolderClosed);
                    // RelativePath builds up from the root, for example a and then a\b. FolderName
                    // holds only the last segment, which path lookup compares.
                    child.Tag = new FolderNodeTag() { RelativePath = relativePath + Path.DirectorySeparatorChar + name, FolderName = name };
                    child.Nodes.Add(new TreeNode(StringTable.fzi()));
                    node.Nodes.Add(child);
                }
            }
            catch { }
        }

        #region Other codes

        /// <summary>
        /// Per-node data. The root node carries an empty tag and placeholders carry none, which is
        /// how the two are told apart.
        /// </summary>
        private class FolderNodeTag
        {
            internal string FolderName = string.Empty;
            internal string RelativePath = string.Empty;
        }

        /// <summary>
        /// Follows the segments from the root's children, requiring an exact FolderName match at
        /// each level, and loads placeholders without expanding nodes. Returns the root for no
        /// segments and null as soon as a segment has no match. The caller must make sure the tree
        /// has a root node.
        /// </summary>
        private TreeNode FindNode(string[] segments)
        {
            TreeNode found = null;

            if (segments.Length == 0)
                return this.Nodes[0];

            TreeNodeCollection level = this.Nodes[0].Nodes;

            foreach (string segment in segments)
            {
                bool matched = false;
                foreach (TreeNode node in level)
                {
                    FolderNodeTag tag = node.Tag as FolderNodeTag;
                    if (tag == null)
                        continue;
                    if (tag.FolderName != segment)
                        continue;

                    if (node.Nodes.Count == 1 && node.Nodes[0].Tag == null)
                        this.LoadSubfolders(node);

                    level = node.Nodes;
                    found = node;
                    matched = true;

                    break;
                }

                if (!matched)
                {
                    found = null;
                    break;
                }
            }

            return found;
        }

        void SelectPath(string path)
        {
            if (this.Nodes.Count == 0)
                return;

            if (TextHelper.IsNullOrEmpty(path))
            {
                this.SelectedNode = this.Nodes[0];
                return;
            }

            // Trailing backslashes are trimmed and empty segments dropped, so a\b\ yields the
            // segments a and b.
            path = path.TrimEnd('\\');
            string[] segments = path.Split(new string[] { Path.DirectorySeparatorChar.ToString() }, StringSplitOptions.RemoveEmptyEntries);

            TreeNodeCollection level = this.Nodes[0].Nodes;
            TreeNode found = null;

            // When the root has no children, nothing is selected.
            if (level.Count > 0)
            {
                found = this.FindNode(segments);

                // The fallback expands matching nodes level by level. A segment with no match is
                // skipped and the next segment is tried at the same level, so a\x\c can end on
                // a\c. The walk stops at an untagged node or an empty level.
                if (found == null)
                {
                    this.manageUpdate = false;
                    this.BeginUpdate();

                    foreach (string segment in segments)
                    {
                        foreach (TreeNode candidate in level)
                        {
                            FolderNodeTag tag = candidate.Tag as FolderNodeTag;
                            if (tag == null)
                            {
                                found = null;
                                level = null;
                                break;
                            }
                            if (tag.FolderName != segment)
                                continue;

                            if (!candidate.IsExpanded)
                                candidate.Expand();

                            found = candidate;
                            level = candidate.Nodes;
                            break;
                        }
                        if (level == null || level.Count == 0)
                            break;
                    }

                    this.EndUpdate();
                    this.manageUpdate = true;
                }

                // The BusyFlag stops OnAfterSelect from raising an event for this assignment;
                // NotifySelectedNode then raises one for the final node.
                this.selecting.SetBusy(true);
                this.SelectedNode = found;
                this.selecting.SetBusy(false);
                if (found != null)
                {
                    // A node reached by a partial match is expanded so its children show. A path
                    // with no match at all leaves nothing selected and opens the root.
                    if (!TextHelper.AreEqual(this.GetNodePath(found), true, path))
                        found.Expand();
                    this.NotifySelectedNode();
                }
                else
                    this.Nodes[0].Expand();
            }
        }
        #endregion

        internal void NotifySelectedNode()
        {
            this.RaisePathChanged(this.SelectedNode);
        }
    }
}
