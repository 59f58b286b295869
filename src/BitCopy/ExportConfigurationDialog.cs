/*
 * Lets the user pick copy sets in a grid and write them, with optional credentials and the item
 * tree, to a configuration file through a ReportExporter. The Load handler fills the grid, wires
 * the three-state "All" checkbox to delegates that count and include grid rows, and subscribes to
 * the exporter's events. Exporter events may arrive off the UI thread, so each one is re-posted
 * through UiDispatcher before the buttons are refreshed. Closing asks for confirmation while the
 * exporter is busy, and FormClosed releases the exporter and removes every subscription made in
 * Load.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using App.Binding;
using App.Tree;
using Localization;
using Support;

namespace BitCopy
{
	/// <summary>
	/// The dialog for exporting the simple copy configuration into a file
	/// </summary>
	public partial class ExportConfigurationDialog : BaseForm
	{
		/// <summary>
		/// Designer container; the tooltip is created with it, so Dispose frees both together.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnExport;
		private System.Windows.Forms.Label label1;
		private AllItemsCheckBox chkWrappersAll;
		private BetterToolTip toolTip;
		private System.Windows.Forms.TextBox textBoxExportFile;
		private System.Windows.Forms.Button btnBrowseLocate;
		private System.Windows.Forms.Label panelExportFileLabel;
		private System.Windows.Forms.SaveFileDialog dialog;
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.Button btnSave;
		private SimpleCopyWrappersGridView listOfJobsGridView;
		private StableLabel labelStatus;
		private System.Windows.Forms.GroupBox optionsGroupBox;
		private System.Windows.Forms.CheckBox chkExportEntireTreeForTemplates;
		private System.Windows.Forms.CheckBox chkOptions;
		private System.Windows.Forms.CheckBox chkComputers;
		/// <summary>
		/// Runs the export in the background and reports through Completed, ImportReverted,
		/// ErrorMessage and InfoMessage; IsBusy drives which bottom button is enabled.
		/// </summary>
		private ReportExporter Controller;

		/// <summary>
		/// Constructor. Initializes GUI etc.
		/// </summary>
		public ExportConfigurationDialog() : base ()
		{
			// Created before InitializeComponent so it already exists when the designer-wired Load
			// handler uses it.
			this.Controller = new ReportExporter();
			InitializeComponent();
			
			// Must follow InitializeComponent, which sets this label to "-".
			labelStatus.Text = String.Empty;
		}

		/// <summary>
		/// Handler for load event. Initializes GUI etc since the handle must be 
		/// created when these functions are called.
		/// </summary>
		private void Export_Load(object sender, System.EventArgs e)
		{
			// Rows are loaded before the IncludedChanged subscription, so the initial load does
			// not trigger List_OnJobWrapperChanged.
			listOfJobsGridView.LoadRows(true);
			listOfJobsGridView.LoadCopySets(CopyScheduler.CopyRegistry);
			listOfJobsGridView.IncludedChanged += List_OnJobWrapperChanged;
			
			// Runs after the rows are loaded, so the initial RefreshState sees the real row and
			// included counts.
			InitializeWrappersButtonState();
			Controller.Completed += Controller_Completed;
			Controller.ImportReverted += Controller_ImportReverted;
			Controller.ErrorMessage += Controller_ErrorMessage;
			Controller.InfoMessage += Controller_InfoMessage;
			
			// Restores the path that the last successful export stored.
			textBoxExportFile.Text = CopyScheduler.Config.LastImportExportPath;
			
			this.ActiveControl = btnExport;
			ApplyToolTipSettings();
			FormatButtonLoadAndSave();
		}

		/// <summary>
		/// Initializes the "All" checkbox of the wrappers.
		/// </summary>
		private void InitializeWrappersButtonState()
		{
			// The checkbox holds no list itself; it calls these delegates to count rows, count
			// included rows and set every row's included flag.
			AllItemsCheckBox chk = this.chkWrappersAll;
			chk.GetItemCount = ComputeWrapperListCount;
			chk.GetCheckedCount = CheckedWrapperListCount;
			chk.SetAllChecked = listOfJobsGridView.SetAllIncluded;
			chk.Text = StringTable.WrapperItemText();
			chk.RefreshState(false);
			// Each change in the checked count rewrites the status label with the grid's selection
			// summary.
			chk.CheckedCountChanged += ComputeWrapperAllState;
		}
		
		/// <summary>
		/// Shows or hides the tooltips according to the user settings.
		/// </summary>
		private void ApplyToolTipSettings()
		{
			// The chained assignment gives the tooltip and the grid cell tooltips the same config
			// value.
			toolTip.Active = listOfJobsGridView.ShowCellToolTips = CopyScheduler.Config.ShowTrayNotifications;
		}

		/// <summary>
		/// Handler for ValidFileRead event.
		/// </summary>
		private void Controller_InfoMessage(object sender, InfoEventArgs e)
		{
			//Need to use current to make sure it is run on the correct thread.
			UiDispatcher.RunOnUiThreadAsync(this,() => HandleInfoMessage(e.Message));
		}
		
		/// <summary>
		/// Updates GUI and shows an information message.
		/// </summary>
		/// <param name="msg">The status message</param>
		private void HandleInfoMessage(string msg)
		{
			// Refreshes the buttons first, because the exporter may have stopped being busy when
			// it reported.
			FormatButtonLoadAndSave();
			ShowMessage(msg,null,MessageBoxIcon.Information);
		}

		/// <summary>
		/// Handler for InvalidFileRead event.
		/// </summary>
		private void Controller_ErrorMessage(object sender, Support.ErrorEventArgs e)
		{
			//Need to use current to make sure it is run on the correct thread.
			UiDispatcher.RunOnUiThreadAsync(this,() => HandleErrorMessage(e.Message));
		}
		
		/// <summary>
		/// Updates GUI and shows an error message.
		/// </summary>
		/// <param name="msg">The status message</param>
		private void HandleErrorMessage(string msg)
		{
			FormatButtonLoadAndSave();
			ShowMessage(msg,null,MessageBoxIcon.Error);
		}
		
		/// <summary>
		/// Handlers for "ok"-button click. Closes dialog.
		/// </summary>
		private void btnExport_Click(object sender, System.EventArgs e)
		{
			// btnExport has DialogResult.OK and is also the CancelButton, so Esc lands here too;
			// Close still passes through Export_FormClosing.
			Close();
		}
		
		/// <summary>
		/// Handler for FormClosing event.
		/// </summary>
		private void Export_FormClosing(object sender, FormClosingEventArgs e)
		{
			//Ask for confirmation before closing.
			if (Controller.IsBusy() && ! DialogHelper.Confirm(this,StringTable.ConfirmCloseText(),false))
			{
				//Do not close window
				e.Cancel = true;
			}
		}
		
		/// <summary>
		/// Unsubscribes from all events.
		/// </summary>
		private void Export_FormClosed(object sender, FormClosedEventArgs e)
		{
			//Unsubscribe from events
			listOfJobsGridView.IncludedChanged -= List_OnJobWrapperChanged;
			listOfJobsGridView.UnwireMenuEvents();
			// The exporter is released before its handlers are detached.
			Controller.Release();
			Controller.Completed -= Controller_Completed;
			Controller.ImportReverted -= Controller_ImportReverted;
			Controller.ErrorMessage -= Controller_ErrorMessage;
			Controller.InfoMessage -= Controller_InfoMessage;
		}
		
		/// <summary>
		/// Handler for the IncludedChanged event of the list of jobs. Updates the "All" checkbox.
		/// </summary>
		private void List_OnJobWrapperChanged(object sender, EventArgs e)
		{
			chkWrappersAll.RefreshState(true);
		}
		
		/// <summary>
		/// Returns the number of wrappers in the list.
		/// </summary>
		private int ComputeWrapperListCount()
		{
		    return listOfJobsGridView.Rows.Count ;
		}
		
		/// <summary>
		/// Returns the number of included wrappers in the list.
		/// </summary>
		private int CheckedWrapperListCount()
		{
			return listOfJobsGridView.CountIncluded();
		}
		
		/// <summary>
		/// Updates the status label with the summary of the selection.
		/// </summary>
		private void ComputeWrapperAllState(object sender, EventArgs e)
		{
			labelStatus.Text = listOfJobsGridView.BuildSelectionSummary();
		}
		
		/// <summary>
		/// Handler for export button click.
		/// Exports the configuration to the file.
		/// </summary>
		private void btnLoad_Click(object sender, System.EventArgs e)
		{
			// Builds the registry from the grid rows, then overwrites Entries with every item in
			// the scheduler's registry before ResolveReferences runs; the pruning below can only
			// narrow that full list.
			CopySetRegistry wrapperList = listOfJobsGridView.BuildCopySetCollection();
			wrapperList.Entries = CopyScheduler.CopyRegistry.AllItems();
			wrapperList.ResolveReferences();
			
			//Add options
			if (chkOptions.Checked)
				wrapperList.Credentials = ListCloner<CopyGroup2>.Clone(CopyScheduler.CopyRegistry.Credentials);
			
			//Removes entries that are not referenced
			if (!chkExportEntireTreeForTemplates.Checked)
			{
				// Enumerates a cloned list, so Remove changes Entries without altering the
				// sequence being walked.
				foreach (CopyItem c in ListCloner<CopyItem>.Clone(wrapperList.Entries))
				{
					if (!wrapperList.IsReferencedByAnyEntry(c))
					{
						wrapperList.Entries.Remove(c);
					}
				}
			}
			
			// The registry is built even if this check fails; nothing is exported or stored unless
			// it passes.
			if (CheckExportFileOk())
			{
				// The path is remembered only after every file check and any overwrite prompt
				// succeeded.
				CopyScheduler.Config.LastImportExportPath = textBoxExportFile.Text;
				// Computers are included or left out by the flag; the exporter gets the trimmed
				// path.
				Controller.BeginExport(wrapperList,chkComputers.Checked,textBoxExportFile.Text.Trim());
				// Starting the export makes IsBusy true, so this disables the export button and
				// enables the cancel one.
				FormatButtonLoadAndSave();
			}
		}
		
		/// <summary>
		/// Opens a dialog to pick a file.
		/// </summary>
		private void btnBrowseLocate_Click(object sender, System.EventArgs e)
		{

				dialog.Title = @"Select location where to save the copy configuration as "
				               + FileTypeName + @" file";

				// If there is no path in the text field, use the documents folder.
				String path = textBoxExportFile.Text.Trim();
				// When the box is blank the dialog opens in the user's Personal folder; otherwise
				// the box text is used as the starting directory.
				dialog.InitialDirectory =
					!TextHelper.IsNullOrEmpty(path) ?
					path :
		            Environment.GetFolderPath(Environment.SpecialFolder.Personal); 

				dialog.RestoreDirectory = true;
				// FileTypeName serves as both label and pattern: with a name X the filter reads "X
				// Files (*X)|*X".
				dialog.Filter = FileTypeName
					+ @" Files (*" + FileTypeName + ")|*"
					+ FileTypeName;
				dialog.FileName = @"simplecopyconfig.bc";    // Dialog's default filename
				dialog.DefaultExt = FileTypeExtension;       // Default file extension
				dialog.OverwritePrompt = false; //Must be set to false because dialog doesn't wait for user query and CheckExportFileOk checks it.
				//Show the dialog and get result. 
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					// Only an OK result replaces the box text, so cancelling keeps the typed path.
					textBoxExportFile.Text = dialog.FileName;
				}
		}
		
		/// <summary>
		/// Formats the buttons to be visible or disabled.
		/// </summary>
		private void FormatButtonLoadAndSave()
		{
			// Reading IsBusy once keeps the two buttons consistent: when busy, btnLoad is disabled
			// and btnSave enabled, and when idle the reverse, so exactly one is active.
			bool busy = Controller.IsBusy();
			Utilities.EnableDisableButton(btnLoad,!busy,UserSettings.SuccessColor);
			Utilities.EnableDisableButton(btnSave,busy,UserSettings.WarningColor);
		}
		
		/// <summary>
		/// Handler for save button click.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Cancels the running export; the button refresh then reflects whatever IsBusy now
			// reports.
			Controller.Cancel();
			FormatButtonLoadAndSave();
		}
		
		/// <summary>
		/// Checks if it is ok to overwrite the export file if it exists.
		/// </summary>
		/// <returns>True if the file doesn't exist or it is ok to overwrite it.</returns>
		private bool CheckExportFileOk()
		{
			// Trimmed the same way as the path sent to the exporter, so the checks test the same
			// string.
			string file = textBoxExportFile.Text.Trim();
			
			try
			{
				String ext = Path.GetExtension(file);
				// The checks run in order and the first failure returns ShowMessage's result: the
				// suffix, then a valid name with a non-blank base name, then a directory part,
				// then an existing directory.
				if (!file.EndsWith(StringTable.GetString158() + FileTypeName, StringComparison.OrdinalIgnoreCase))
					return ShowMessage(StringTable.WrongExtensionStart() + FileTypeName + StringTable.WrongExtensionEnd(),textBoxExportFile,MessageBoxIcon.Error);
				
				//Fails if illegal chars are in the file
				if (!Utilities.IsValidFileName(file) || TextHelper.IsNullOrWhiteSpace(Path.GetFileNameWithoutExtension(file)))
					return ShowMessage(FileTypeName + StringTable.FileTypeAddExtension(),textBoxExportFile,MessageBoxIcon.Error);
				
				// For a bare name such as "config" followed by the suffix, GetDirectoryName
				// returns an empty string, which the next check rejects, so a folder is always
				// required.
				String directory = Path.GetDirectoryName(file);
				
				//Invalid file name
				if (TextHelper.IsNullOrEmpty(directory))
					return ShowMessage(FileTypeName + StringTable.FileTypeAddExtension(),textBoxExportFile,MessageBoxIcon.Error);
				
				//Directory doesn't exist
				if (!Utilities.DirectoryExists(directory, -1))
					return ShowMessage(@"Directory " + directory + @" does not exist.",textBoxExportFile,MessageBoxIcon.Error);
					
			}
			catch (Exception ex)
			{
				// Any exception from the Path calls or the directory test ends up here, without a
				// focus target.
				return ShowMessage("Could not create file: \n" + ex.Message,null,MessageBoxIcon.Error);
			}
			
			// The existence test runs only after the path passed every check; an existing file
			// needs an explicit confirm, replacing the save dialog's own overwrite prompt.
			if (Utilities.FileExists(file, -1) && !DialogHelper.Confirm(this, StringTable.OverwriteFileStart() + file + StringTable.OverwriteFileEnd() + Environment.NewLine + StringTable.OverwriteFileQuestion(), false))
			{
				return false;
			}
					
			return true;
		}
		
		/// <summary>
		/// Removes white space in the text box.
		/// </summary>
		private void textBoxExportFile_LostFocus(object sender, EventArgs e)
		{
			// Wired to Leave, so the box is trimmed whenever focus moves away, including before a
			// button click runs.
			this.textBoxExportFile.Text = this.textBoxExportFile.Text.Trim();
		}
		
		/// <summary>
		/// Handler for FrameReduced event
		/// </summary>
		private void Controller_ImportReverted(object sender, EventArgs e)
		{
			// Re-posted to the UI thread, like the other exporter handlers, before touching
			// controls.
			UiDispatcher.RunOnUiThreadAsync(this,() => HandleImportReverted());
		}
		
		/// <summary>
		/// Updates the buttons after the FrameReduced event.
		/// </summary>
		private void HandleImportReverted()
		{
			// The only reaction is a button refresh, since the exporter's busy state may have
			// changed.
			FormatButtonLoadAndSave();
		}
		
		/// <summary>
		/// Handler for FrameExtended event
		/// </summary>
		private void Controller_Completed(object sender, EventArgs e)
		{
			UiDispatcher.RunOnUiThreadAsync(this,() => HandleCompleted());
		}
		
		/// <summary>
		/// Updates the buttons after the FrameExtended event.
		/// </summary>
		private void HandleCompleted()
		{
			// Refreshes the buttons so the export button is enabled again once IsBusy turns false.
			FormatButtonLoadAndSave();
		}
		
		/// <summary>
		/// Name of the file type of the configuration file.
		/// </summary>
		private string FileTypeName
		{
			// Read from StringTable on every access, so the extension check, the filter and the
			// messages use the same text.
			get { return StringTable.ConfigFileTypeName(); }
		}
		
		/// <summary>
		/// Extension of the configuration file.
		/// </summary>
		private string FileTypeExtension
		{
			get { return StringTable.ConfigFileExtension(); }
		}
		
		#region Methods
		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are disposed only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion //Dispose
		
		#region Initialize
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportConfigurationDialog));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.btnExport = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.chkWrappersAll = new AllItemsCheckBox();
			this.toolTip = new BetterToolTip(this.components);
			this.btnBrowseLocate = new System.Windows.Forms.Button();
			this.btnLoad = new System.Windows.Forms.Button();
			this.textBoxExportFile = new System.Windows.Forms.TextBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.chkExportEntireTreeForTemplates = new System.Windows.Forms.CheckBox();
			this.chkComputers = new System.Windows.Forms.CheckBox();
			this.chkOptions = new System.Windows.Forms.CheckBox();
			this.panelExportFileLabel = new System.Windows.Forms.Label();
			this.dialog = new System.Windows.Forms.SaveFileDialog();
			this.optionsGroupBox = new System.Windows.Forms.GroupBox();
			this.labelStatus = new StableLabel();
			this.listOfJobsGridView = new BitCopy.SimpleCopyWrappersGridView();
			this.optionsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listOfJobsGridView)).BeginInit();
			this.SuspendLayout();
			//
			// btnExport
			//
			this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnExport.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnExport.Location = new System.Drawing.Point(550, 478);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(73, 23);
			this.btnExport.TabIndex = 10;
			this.btnExport.Text = "OK";
			this.toolTip.SetToolTip(this.btnExport, "Click to close dialog.");
			this.btnExport.UseVisualStyleBackColor = true;
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			//
			// label1
			//
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.BackColor = System.Drawing.SystemColors.Info;
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label1.Location = new System.Drawing.Point(12, 8);
			this.label1.Name = "label1";
			this.label1.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.label1.Size = new System.Drawing.Size(611, 67);
			this.label1.TabIndex = 0;
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// chkWrappersAll
			//
			this.chkWrappersAll.AutoSize = true;
			this.chkWrappersAll.Location = new System.Drawing.Point(12, 82);
			this.chkWrappersAll.Name = "chkWrappersAll";
			this.chkWrappersAll.Size = new System.Drawing.Size(74, 17);
			this.chkWrappersAll.TabIndex = 1;
			this.chkWrappersAll.Text = "Select all";
			this.chkWrappersAll.ThreeState = true;
			this.toolTip.SetToolTip(this.chkWrappersAll, "Included all copies of the current file.");
			this.chkWrappersAll.UseVisualStyleBackColor = true;
			//
			// btnBrowseLocate
			//
			this.btnBrowseLocate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBrowseLocate.Location = new System.Drawing.Point(573, 446);
			this.btnBrowseLocate.Name = "btnBrowseLocate";
			this.btnBrowseLocate.Size = new System.Drawing.Size(46, 23);
			this.btnBrowseLocate.TabIndex = 7;
			this.btnBrowseLocate.Text = "&Browse";
			this.toolTip.SetToolTip(this.btnBrowseLocate, "Click to bring up a dialog from where you can select the location for where to sa" +
			        "ve the configuration of copies.");
			this.btnBrowseLocate.UseVisualStyleBackColor = true;
			this.btnBrowseLocate.Click += new System.EventHandler(this.btnBrowseLocate_Click);
			//
			// btnLoad
			//
			this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnLoad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnLoad.Location = new System.Drawing.Point(12, 478);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(73, 23);
			this.btnLoad.TabIndex = 8;
			this.btnLoad.Text = "&Load...";
			this.toolTip.SetToolTip(this.btnLoad, "Click to load configuration for the location specified in the above textbox.");
			this.btnLoad.UseVisualStyleBackColor = true;
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			//
			// textBoxExportFile
			//
			this.textBoxExportFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxExportFile.Location = new System.Drawing.Point(130, 448);
			this.textBoxExportFile.Name = "textBoxExportFile";
			this.textBoxExportFile.Size = new System.Drawing.Size(437, 20);
			this.textBoxExportFile.TabIndex = 6;
			this.toolTip.SetToolTip(this.textBoxExportFile, "Enter the location where you want to save the configuration of jobs. Example: C:\\" +
			        "SimpleCopyConfiguration.bc");
			this.textBoxExportFile.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			this.textBoxExportFile.AutoCompleteSource = AutoCompleteSource.FileSystem;
			this.textBoxExportFile.Leave += new System.EventHandler(this.textBoxExportFile_LostFocus);
			//
			// btnSave
			//
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSave.Location = new System.Drawing.Point(91, 478);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(73, 23);
			this.btnSave.TabIndex = 9;
			this.btnSave.Text = "&Save";
			this.toolTip.SetToolTip(this.btnSave, "Click to save the configuration of jobs. Save is different from the export setti" +
			        "ngs-button because it overwrites previously saved configurations of settings.");
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			//
			// chkIncludeComputers
			//
			this.chkComputers.AutoSize = true;
			this.chkComputers.Checked = true;
			this.chkComputers.CheckState = CheckState.Checked;
			this.chkComputers.Location = new System.Drawing.Point(26, 20);
			this.chkComputers.Name = "chkIncludeComputers";
			this.chkComputers.Size = new System.Drawing.Size(117, 17);
			this.chkComputers.TabIndex = 0;
			this.chkComputers.Text = "Include computers";
			this.toolTip.SetToolTip(this.chkComputers, "Include computers in the file.");
			this.chkComputers.UseVisualStyleBackColor = true;
			//
			// chkOptions
			//
			this.chkOptions.AutoSize = true;
			this.chkOptions.Checked = true;
			this.chkOptions.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkOptions.Location = new System.Drawing.Point(149, 20);
			this.chkOptions.Name = "chkOptions";
			this.chkOptions.Size = new System.Drawing.Size(169, 17);
			this.chkOptions.TabIndex = 1;
			this.chkOptions.Text = "Include options and mappings";
			this.toolTip.SetToolTip(this.chkOptions, "If this item is checked the options and mapping settings for the entire tree are i" +
			        "ncluded in the configuration file.");
			this.chkOptions.UseVisualStyleBackColor = true;
			//
			// chkExportEntireTreeForTemplates
			//
			this.chkExportEntireTreeForTemplates.AutoSize = true;
			this.chkExportEntireTreeForTemplates.Checked = true;
			this.chkExportEntireTreeForTemplates.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkExportEntireTreeForTemplates.Location = new System.Drawing.Point(324, 20);
			this.chkExportEntireTreeForTemplates.Name = "chkExportEntireTreeForTemplates";
			this.chkExportEntireTreeForTemplates.Size = new System.Drawing.Size(105, 17);
			this.chkExportEntireTreeForTemplates.TabIndex = 2;
			this.chkExportEntireTreeForTemplates.Text = "Export templates";
			this.toolTip.SetToolTip(this.chkExportEntireTreeForTemplates, "Export computers, options and mappings which the selected items are based on. Otherwise, these items are only exported if they are the items that are selected.");
			this.chkExportEntireTreeForTemplates.UseVisualStyleBackColor = true;
			//
			// panelExportFileLabel
			//
			this.panelExportFileLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.panelExportFileLabel.AutoSize = true;
			this.panelExportFileLabel.Location = new System.Drawing.Point(12, 451);
			this.panelExportFileLabel.Name = "panelExportFileLabel";
			this.panelExportFileLabel.Size = new System.Drawing.Size(112, 13);
			this.panelExportFileLabel.TabIndex = 5;
			this.panelExportFileLabel.Text = "Saved file (.bc or .sfv):";
			//
			// optionsGroupBox
			//
			this.optionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.optionsGroupBox.Controls.Add(this.chkExportEntireTreeForTemplates);
			this.optionsGroupBox.Controls.Add(this.chkOptions);
			this.optionsGroupBox.Controls.Add(this.chkComputers);
			this.optionsGroupBox.Location = new System.Drawing.Point(12, 386);
			this.optionsGroupBox.Name = "optionsGroupBox";
			this.optionsGroupBox.Size = new System.Drawing.Size(611, 52);
			this.optionsGroupBox.TabIndex = 4;
			this.optionsGroupBox.TabStop = false;
			this.optionsGroupBox.Text = "What to export?";
			//
			// labelStatus
			//
			this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelStatus.Location = new System.Drawing.Point(91, 80);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(532, 18);
			this.labelStatus.TabIndex = 2;
			this.labelStatus.Text = "-";
			this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// listOfJobsGridView
			//
			this.listOfJobsGridView.AllowUserToAddRows = false;
			this.listOfJobsGridView.AllowUserToDeleteRows = false;
			this.listOfJobsGridView.AllowUserToResizeRows = false;
			this.listOfJobsGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			            | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.listOfJobsGridView.BackgroundColor = System.Drawing.SystemColors.Control;
			this.listOfJobsGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.listOfJobsGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.listOfJobsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.listOfJobsGridView.DefaultCellStyle = dataGridViewCellStyle2;
			this.listOfJobsGridView.Location = new System.Drawing.Point(12, 105);
			this.listOfJobsGridView.MultiSelect = false;
			this.listOfJobsGridView.Name = "listOfJobsGridView";
			this.listOfJobsGridView.RowHeadersVisible = false;
			this.listOfJobsGridView.RowTemplate.Height = 20;
			this.listOfJobsGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.listOfJobsGridView.Size = new System.Drawing.Size(611, 273);
			this.listOfJobsGridView.StandardTab = true;
			this.listOfJobsGridView.TabIndex = 3;
			//
			// ExportConfigurationDialog
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnExport;
			this.ClientSize = new System.Drawing.Size(631, 509);
			this.Controls.Add(this.optionsGroupBox);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.listOfJobsGridView);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnLoad);
			this.Controls.Add(this.textBoxExportFile);
			this.Controls.Add(this.btnBrowseLocate);
			this.Controls.Add(this.panelExportFileLabel);
			this.Controls.Add(this.chkWrappersAll);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnExport);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(518, 425);
			this.Name = "Export";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export Configuration";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Export_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Export_FormClosed);
			this.Load += new System.EventHandler(this.Export_Load);
			this.optionsGroupBox.ResumeLayout(false);
			this.optionsGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.listOfJobsGridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion //Initialize
		
		#endregion //Methods
	}
}
