/*
 * Shows a group's name, enabled flag and links, and lets the user add and remove links in a cloned
 * list that both the grid and the link panel work on. Load clones each link, resolves its resource
 * paths, and keeps the clone of InitialLink so the grid can select it. On OK the enabled flag and
 * a validated name are written back. Added and dropped links are then found by comparing Ids
 * between the two lists, and dropped originals are detached. The cloned list replaces Group.Links
 * before registry states are refreshed and status is published.
 */
namespace BitCopy
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Localization;
	using Support;
	using App.Binding;
	/// <summary>
	/// Edits a copy group against copies of its links, so nothing in Group.Links changes until OK is
	/// clicked.
	/// </summary>
	public class EditCopyGroupDialog : BaseForm
	{

		/// <summary>
		/// The group being edited; it must be set before the form loads, since Load reads its name,
		/// flag and links.
		/// </summary>
		internal CopyGroup Group;
		/// <summary>
		/// The original link, not a clone, to preselect. Load matches it by reference against
		/// Group.Links and ignores it when it is null or not found.
		/// </summary>
		internal CopySetLink InitialLink;
		/// <summary>
		/// When true, Load skips resolving the group's registry entries and builds a title without
		/// the group name.
		/// </summary>
		internal bool IsNewGroup;
		/// <summary>
		/// Clones of the group's links, built in Load and null until then; Add and Remove change
		/// only this list, and OK installs it as Group.Links.
		/// </summary>
		private System.Collections.Generic.List<CopySetLink> editedLinks;
		private System.ComponentModel.IContainer components;
		private Button okButton;
		private Button cancelButton;
		private ToolTip toolTip;
		private Label nameLabel;
		private CheckBox enabledCheckBox;
		private TextBox nameTextBox;
		private CopySetLinksGridView linksGrid;
		private Label linksLabel;
		private Button addButton;
		private Button removeButton;
		private CopySetLinkPanel linkPanel;
		private Label nextRunLabel;
		public EditCopyGroupDialog() : base()
		{
			this.editedLinks = null;
			InitializeComponent();
		}

		private void EditCopyGroupDialog_Load(object sender, EventArgs e)
		{
			Text = StringTable.fpi() + (this.IsNewGroup ? StringTable.hza() : StringTable.hyz() + this.Group.Name);
			this.nameTextBox.Text = this.Group.Name;
			this.enabledCheckBox.Checked = this.Group.Enabled;

			// Only an existing group has its registry entries resolved before its links are read.
			if (!this.IsNewGroup)
				CopyScheduler.CopyRegistry.ResolveGroupEntries(this.Group);

			// Columns are set up before any rows are loaded.
			this.linksGrid.InitializeColumns();

			editedLinks = new System.Collections.Generic.List<CopySetLink>();
			CopySetLink linkToSelect = null; // link to select
			foreach (CopySetLink link in this.Group.Links)
			{
				// Paths are resolved on the clone, so Group.Links keeps its original objects until
				// OK.
				CopySetLink copy = link.Clone();
				CopyScheduler.CopyRegistry.ResolveResourcePaths(copy);
				// The comparison is by reference against the original, but the clone is what gets
				// selected because the grid holds clones.
				if (link == this.InitialLink)
					linkToSelect = copy;

				this.editedLinks.Add(copy);
			}
			this.linksGrid.LoadLinks(this.editedLinks);
			UpdateNextRunLabel();

			// Attached after the grid is filled so that panel edits repaint the grid; OnFormClosed
			// removes it.
			this.linkPanel.AddLinkChangedHandler(new EventHandler<EventArgs>(this.LinkPanel_LinkChanged));
			// If InitialLink was null or not in Group.Links, no selection is attempted.
			if (linkToSelect != null)
				this.linksGrid.TrySelectLink(linkToSelect);
			this.RefreshLinkState();
			AfterLoad();
		}
		/// <summary>
		/// Collects the reminders of each enabled link plus the group's own and shows the earliest
		/// run after now. A disabled group leaves nextRun at DateTime.MaxValue before the HasValue
		/// test. The method reads Group.Links and Group.Enabled, not the edited copies, and is
		/// called only from Load here.
		/// </summary>
		private void UpdateNextRunLabel()
		{
			DateTime nextRun = DateTime.MaxValue;
			if (this.Group.Enabled)
			{
				System.Collections.Generic.List<ScheduledCopyJob> jobs = new System.Collections.Generic.List<ScheduledCopyJob>();
				foreach (CopySetLink link in this.Group.Links)
				{
					if (link.Enabled)
						jobs.AddRange(link.Reminders);
				}
				jobs.AddRange(this.Group.Reminders);
				nextRun = ScheduledCopyJob.GetEarliestNextRun(jobs, DateTime.Now);
			}
			if (TimeHelper.HasValue(nextRun))
			{
				this.nextRunLabel.Visible = true;
				this.nextRunLabel.Text = StringTable.hzb() + TimeHelper.FormatForDisplay(nextRun) + StringTable.hzc();
			}
			else
			{
				this.nextRunLabel.Visible = false;
			}

		}

		private void LinkPanel_LinkChanged(object sender, EventArgs e)
		{
			this.linksGrid.Invalidate();
		}

		/// <summary>
		/// The form's tooltips and the grid's cell tooltips follow the ShowTrayNotifications
		/// setting, and the panel then re-reads its settings.
		/// </summary>
		internal void RefreshLinkState()
		{
			this.toolTip.Active = this.linksGrid.ShowCellToolTips = CopyScheduler.Config.ShowTrayNotifications;
			this.linkPanel.RefreshFromSettings();
		}

		private void AfterLoad()
		{
		}

		/// <summary>
		/// Checks run in order: blank, then CopyNodeBase.IsValidName, then whether the name is
		/// taken. The first failure shows a message at the name box and returns false. The taken
		/// check is skipped when the name matches the group's current name, so keeping its own name
		/// is not reported as a clash.
		/// </summary>
		private bool ValidateName(string name)
		{
			bool valid = false;

			if (TextHelper.IsNullOrWhiteSpace(name))
				ShowMessage(StringTable.hzd(), this.nameTextBox, MessageBoxIcon.Hand);
			else if (!CopyNodeBase.IsValidName(name))
				ShowMessage(StringTable.hze(), this.nameTextBox, MessageBoxIcon.Hand);
			else if (!TextHelper.AreEqual(name, true, this.Group.Name) && CopyScheduler.CopyRegistry.IsNameTaken(name))
				ShowMessage(StringTable.hzf(), this.nameTextBox, MessageBoxIcon.Hand);
			else
				valid = true;

			return valid;
		}

		/// <summary>
		/// Passes a new delegate that compares equal to the one added in Load, so the same handler
		/// is removed.
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			this.linkPanel.RemoveLinkChangedHandler(new EventHandler<EventArgs>(this.LinkPanel_LinkChanged));
			base.OnFormClosed(e);
		}


		private void OkButton_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;

			// Enabled is written back before name validation, so it is kept even if the name is
			// rejected.
			this.Group.Enabled = this.enabledCheckBox.Checked;

			string oldName = this.Group.Name;
			string newName = this.nameTextBox.Text.Trim();
			// Validation runs when the trimmed text differs from the old name or is empty; for
			// example, old name "A" with text " A " trims to "A" and skips validation.
			if (newName != oldName || newName.Length == 0)
			{
				if (!ValidateName(newName))
				{
					// A rejected name restores the old text and leaves Group.Name unchanged, and
					// the remaining OK steps still run.
					this.nameTextBox.Text = oldName;
				}
				else
				{
					// Logged before the assignment so the message carries both the old and the new
					// name.
					CopyScheduler.WriteLog(StringTable.hzg() + this.Group.Name + StringTable.gak() + newName + StringTable.GetString158());
					this.Group.Name = newName;
				}
			}

			System.Collections.Generic.List<CopySetLink>.Enumerator enumerator;
			if (this.DialogResult == DialogResult.OK)
			{
				// Stops at the first link whose source and target are equal per
				// Utilities.PathEquals and shows one message for it.
				foreach (CopySetLink link in this.editedLinks)
				{
					if (Utilities.PathEquals(link.GetSourcePath(), link.GetTargetPath()))
					{
						ShowMessage(StringTable.hzh() + link.DisplayName() + StringTable.fqi() + Environment.NewLine + StringTable.hzi(), null, MessageBoxIcon.Hand);
						break;
					}
				}
			}

			if (this.DialogResult == DialogResult.OK)
			{
				// log any added copy sets and delete any removed copy sets
				bool linksDeleted = false;
				{
					// Links are paired by Id. A key that is in the edited list but not in the old
					// list is logged as added.
					enumerator = this.editedLinks.GetEnumerator();
					// Each edited link, whether cloned in Load or added here, is looked up in
					// Group.Links by Id; a link with no Id match is logged as added.
					while (enumerator.MoveNext())
					{
						EditCopyGroupDialog.NewLinkMatcher matcher = new EditCopyGroupDialog.NewLinkMatcher();
						matcher.Link = enumerator.Current;
						if (this.Group.Links.Find(matcher.MatchesKey) == null)
							CopyScheduler.WriteLog(StringTable.hzj() + matcher.Link.DisplayName() + StringTable.GetString158());
					}
				}
				{
					// A key that is in the old list but not in the edited list is logged, released
					// through Detach, and flagged for the state-change notice.
					enumerator = this.Group.Links.GetEnumerator();
					while (enumerator.MoveNext())
					{
						EditCopyGroupDialog.OldLinkMatcher matcher = new EditCopyGroupDialog.OldLinkMatcher();
						matcher.Link = enumerator.Current;
						if (this.editedLinks.Find(matcher.MatchesKey) == null)
						{
							CopyScheduler.WriteLog(StringTable.hzk() + matcher.Link.DisplayName() + StringTable.GetString158());
							// Detach is called on the original object, which leaves Group.Links in
							// the swap below.
							matcher.Link.Detach();
							linksDeleted = true;
						}
					}
				}

				// The swap comes after both passes, since each pass compares against the other
				// list.
				this.Group.Links = this.editedLinks;
				this.Group.VerifySources(false);

				// Registry states are refreshed and status is published only after the new links
				// are in place.
				CopyScheduler.CopyRegistry.RefreshStates();

				CopyScheduler.PublishStatus();

				// notify core and UI that copy sets were deleted
				if (linksDeleted)
					CopyScheduler.RaiseStateChanged();
			}

		}

		private void AddButton_Click(object sender, EventArgs e)
		{
			// The picker opens at this dialog's right edge, aligned with its top.
			SelectAbsoluteCopySetDialog dialog = new SelectAbsoluteCopySetDialog() {
				StartPosition = FormStartPosition.Manual,
				Location = new Point(this.Right, this.Top),
				Text = StringTable.hzl() + this.Group.Name
			};
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				foreach (AbsoluteCopySet copySet in dialog.GetCopySets())
				{
					// Each new link gets this group and goes into both editedLinks and the grid;
					// nothing reaches Group.Links until OK.
					CopySetLink link = new CopySetLink(copySet);
					link.Group = this.Group;
					// If FindBySubPath finds a clash for this SubPath in the edited list, the
					// link is given another SubPath from UniqueSubPath.
					if (CopySetLink.FindBySubPath(this.editedLinks, link.SubPath, copySet.Id) != null)
						link.SubPath = CopySetLink.UniqueSubPath(this.editedLinks, copySet.Id);
					this.editedLinks.Add(link);
					this.linksGrid.AddLink(link, true);
				}
			}
		}

		private void RemoveButton_Click(object sender, EventArgs e)
		{
			// After confirmation, the grid's current link is removed from editedLinks and the
			// whole grid is reloaded; with no current link the method only beeps.
			CopySetLink link = this.linksGrid.GetCurrentLink();
			if (link != null)
			{
				if (DialogHelper.Confirm(this, StringTable.hzm() + Environment.NewLine + StringTable.gqu() + link.DisplayName() + StringTable.giz()))
				{
					this.editedLinks.Remove(link);
					this.linksGrid.LoadLinks(this.editedLinks);
					// When the last link is removed, the panel's current link is cleared.
					if (this.editedLinks.Count == 0)
						this.linkPanel.CurrentLink = null;
				}
			}
			else
				CopyScheduler.BeepNotice(true);
		}

		private void LinksGrid_CurrentCellChanged(object sender, EventArgs e)
		{
			// Keeps the detail panel on whichever link the grid has current, which may be null.
			this.linkPanel.CurrentLink = this.linksGrid.GetCurrentLink();
		}


		protected override void Dispose(bool disposing)
		{
			// components owns the tooltip, so disposing it releases that tooltip.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and lays out the controls. OK and Cancel set DialogResult through their button
		/// properties, and the Load, Click and CurrentCellChanged handlers are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.toolTip = new ToolTip(this.components);
			this.enabledCheckBox = new CheckBox();
			this.addButton = new Button();
			this.removeButton = new Button();
			this.nameLabel = new Label();
			this.nameTextBox = new TextBox();
			this.linksLabel = new Label();
			this.linkPanel = new CopySetLinkPanel();
			this.linksGrid = new CopySetLinksGridView();
			this.nextRunLabel = new Label();
			((System.ComponentModel.ISupportInitialize)this.linksGrid).BeginInit();
			SuspendLayout();
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(416, 425);
			this.okButton.Name = StringTable.fpk();
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 9;
			this.okButton.Text = StringTable.fpl();
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.OkButton_Click);
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(497, 425);
			this.cancelButton.Name = StringTable.fme();
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 10;
			this.cancelButton.Text = StringTable.fmf();
			this.cancelButton.UseVisualStyleBackColor = true;
			this.enabledCheckBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.enabledCheckBox.AutoSize = true;
			this.enabledCheckBox.Location = new Point(507, 14);
			this.enabledCheckBox.Name = StringTable.hzn();
			this.enabledCheckBox.Size = new Size(65, 17);
			this.enabledCheckBox.TabIndex = 2;
			this.enabledCheckBox.Text = StringTable.hfo();
			this.toolTip.SetToolTip(this.enabledCheckBox, StringTable.hzo());
			this.enabledCheckBox.UseVisualStyleBackColor = true;
			this.addButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.addButton.Location = new Point(473, 39);
			this.addButton.Name = StringTable.hzp();
			this.addButton.Size = new Size(39, 23);
			this.addButton.TabIndex = 4;
			this.addButton.Text = StringTable.gwf();
			this.toolTip.SetToolTip(this.addButton, StringTable.hzq());
			this.addButton.UseVisualStyleBackColor = true;
			this.addButton.Click += new EventHandler(this.AddButton_Click);
			this.removeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.removeButton.Location = new Point(516, 39);
			this.removeButton.Name = StringTable.hzr();
			this.removeButton.Size = new Size(56, 23);
			this.removeButton.TabIndex = 5;
			this.removeButton.Text = StringTable.gkk();
			this.toolTip.SetToolTip(this.removeButton, StringTable.hzs());
			this.removeButton.UseVisualStyleBackColor = true;
			this.removeButton.Click += new EventHandler(this.RemoveButton_Click);
			this.nameLabel.AutoSize = true;
			this.nameLabel.Location = new Point(14, 15);
			this.nameLabel.Name = StringTable.hzt();
			this.nameLabel.Size = new Size(38, 13);
			this.nameLabel.TabIndex = 0;
			this.nameLabel.Text = StringTable.hzu();
			this.nameLabel.TextAlign = ContentAlignment.MiddleRight;
			this.nameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.nameTextBox.Location = new Point(58, 12);
			this.nameTextBox.Name = StringTable.hrv();
			this.nameTextBox.Size = new Size(433, 20);
			this.nameTextBox.TabIndex = 1;
			this.linksLabel.AutoSize = true;
			this.linksLabel.Location = new Point(17, 49);
			this.linksLabel.Name = StringTable.hzv();
			this.linksLabel.Size = new Size(75, 13);
			this.linksLabel.TabIndex = 3;
			this.linksLabel.Text = StringTable.hzw();
			this.linkPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.linkPanel.Location = new Point(17, 230);
			this.linkPanel.Name = StringTable.hzx();
			this.linkPanel.Size = new Size(555, 189);
			this.linkPanel.TabIndex = 7;
			this.linksGrid.AllowUserToAddRows = false;
			this.linksGrid.AllowUserToDeleteRows = false;
			this.linksGrid.AllowUserToResizeRows = false;
			this.linksGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.linksGrid.BackgroundColor = SystemColors.Control;
			this.linksGrid.CellBorderStyle = DataGridViewCellBorderStyle.None;
			headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			headerStyle.BackColor = SystemColors.Control;
			headerStyle.Font = new Font(StringTable.fnm(), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			headerStyle.ForeColor = SystemColors.WindowText;
			headerStyle.SelectionBackColor = SystemColors.Highlight;
			headerStyle.SelectionForeColor = SystemColors.HighlightText;
			headerStyle.WrapMode = DataGridViewTriState.False;
			this.linksGrid.ColumnHeadersDefaultCellStyle = headerStyle;
			this.linksGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			cellStyle.BackColor = SystemColors.Control;
			cellStyle.Font = new Font(StringTable.fnm(), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cellStyle.ForeColor = SystemColors.ControlText;
			cellStyle.SelectionBackColor = SystemColors.Highlight;
			cellStyle.SelectionForeColor = SystemColors.HighlightText;
			cellStyle.WrapMode = DataGridViewTriState.False;
			this.linksGrid.DefaultCellStyle = cellStyle;
			this.linksGrid.Location = new Point(17, 67);
			this.linksGrid.MultiSelect = false;
			this.linksGrid.Name = StringTable.hzy();
			this.linksGrid.RowHeadersVisible = false;
			this.linksGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
			this.linksGrid.Size = new Size(555, 151);
			this.linksGrid.StandardTab = true;
			this.linksGrid.TabIndex = 6;
			this.linksGrid.CurrentCellChanged += new EventHandler(this.LinksGrid_CurrentCellChanged);
			this.nextRunLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.nextRunLabel.BackColor = SystemColors.Info;
			this.nextRunLabel.BorderStyle = BorderStyle.FixedSingle;
			this.nextRunLabel.ForeColor = Color.FromArgb(162, 0, 0);
			this.nextRunLabel.Location = new Point(20, 424);
			this.nextRunLabel.Name = StringTable.hzz();
			this.nextRunLabel.Padding = new Padding(3, 0, 0, 0);
			this.nextRunLabel.Size = new Size(390, 25);
			this.nextRunLabel.TabIndex = 8;
			this.nextRunLabel.Text = StringTable.iaa();
			this.nextRunLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.nextRunLabel.Visible = false;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(584, 456);
			Controls.Add(this.nextRunLabel);
			Controls.Add(this.linkPanel);
			Controls.Add(this.addButton);
			Controls.Add(this.removeButton);
			Controls.Add(this.linksLabel);
			Controls.Add(this.linksGrid);
			Controls.Add(this.nameLabel);
			Controls.Add(this.enabledCheckBox);
			Controls.Add(this.nameTextBox);
			Controls.Add(this.okButton);
			Controls.Add(this.cancelButton);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(600, 400);
			this.Name = StringTable.iab();
			StartPosition = FormStartPosition.CenterParent;
			this.Text = StringTable.iac();
			Load += new EventHandler(EditCopyGroupDialog_Load);
			((System.ComponentModel.ISupportInitialize)this.linksGrid).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
		/// <summary>
		/// Predicate for List.Find that compares links by Id, not by reference.
		/// </summary>
		private sealed class NewLinkMatcher
		{
			/// <summary>
			/// The link whose Id the predicate looks for; it is set before MatchesKey is passed to
			/// Find.
			/// </summary>
			public CopySetLink Link;
			public NewLinkMatcher()
			{
			}

			/// <summary>
			/// Returns true for an entry whose Id equals Link.Id; it is run against Group.Links to
			/// spot links that are new in the edited list.
			/// </summary>
			internal bool MatchesKey(CopySetLink other)
			{
				return other.Id == this.Link.Id;
			}
		}
		/// <summary>
		/// Uses the same Id comparison as NewLinkMatcher, run the other way round to find original
		/// links missing from editedLinks.
		/// </summary>
		private sealed class OldLinkMatcher
		{
			public CopySetLink Link;
			public OldLinkMatcher()
			{
			}

			internal bool MatchesKey(CopySetLink other)
			{
				return other.Id == this.Link.Id;
			}
		}
	}
}
