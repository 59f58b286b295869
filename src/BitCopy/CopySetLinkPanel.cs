/*
 * Edits one copy-set link through two folder pickers, one for the source and one for the target.
 * Setting CurrentLink loads the link into both pickers. When the user changes a picker, its
 * selection and path text are written back into the link and the registered link-changed handlers
 * are raised. The two clear buttons each reset one side of the link, reload it, then raise a
 * single event themselves. With no link loaded, the pickers and both buttons are disabled.
 */
using System;
using System.Windows.Forms;
using App.Binding;
using Support;
using Localization;

namespace BitCopy
{
    public partial class CopySetLinkPanel : UserControl
    {
        private CopySetLink mItem = null;
        /// <summary>
        /// While notifications are disabled, picker loads done by LoadLink do not raise the
        /// link-changed event.
        /// </summary>
        private BusyFlag mLoading = new BusyFlag();
        private EventHandler<EventArgs> mOnLinkChangedEvents;

        public CopySetLinkPanel()
        {
            InitializeComponent();

            // Picker edits flow back into mItem through these two handlers.
            uxSourcePicker.AddChanged(OnSourceChanged);
            uxDestPicker.AddChanged(OnDestChanged);

            // Starts with no link, which leaves both pickers and both buttons disabled.
            LoadLink( null );
        }

        private void OnSourceChanged(object sender, EventArgs e)
        {
            // Selection and path text go into the link before the enabled state is recomputed, so
            // the clear buttons reflect the link's new sub path.
            mItem.SetSourceItem(uxSourcePicker.SelectedItem);
            mItem.SourcePath = uxSourcePicker.GetPathText();
            // When both pickers hold the same item, the destination picker is redrawn too, since
            // it shows that same item.
            if( uxSourcePicker.SelectedItem != null && uxDestPicker.SelectedItem == uxSourcePicker.SelectedItem )
            {
                uxDestPicker.RefreshDisplay();
            }
            UpdateEnabledState();
            OnCopyLinkChangedEvents();
        }

        private void OnDestChanged(object sender, EventArgs e)
        {
            mItem.SetTargetItem(uxDestPicker.SelectedItem);
            mItem.TargetPath = uxDestPicker.GetPathText();
            if( uxSourcePicker.SelectedItem != null && uxDestPicker.SelectedItem == uxSourcePicker.SelectedItem )
            {
                uxSourcePicker.RefreshDisplay();
            }
            UpdateEnabledState();
            OnCopyLinkChangedEvents();
        }

        internal CopySetLink CurrentLink
        {
            get
            {
                return mItem;
            }
            set
            {
                // Assigning the link already shown does nothing, so the pickers are not reloaded.
                if( mItem != value ) {
                    LoadLink( value );
                }
            }
        }

        private void LoadLink(CopySetLink value) {
            // Busy is set before mItem changes and cleared only after UpdateEnabledState, covering
            // every picker call in between.
            mLoading.SetBusy(true);

            mItem = value;
            if(mItem != null) {
                uxSourcePicker.Load( Usage.Src, mItem.GetSourceItem(), string.Empty, mItem.SourcePath, true, true, true );
                uxDestPicker.Load( Usage.Dst, mItem.GetTargetItem(), string.Empty, mItem.TargetPath, true, false, true );
            } else {
                // With no link, both pickers are reset to no item and empty paths.
                uxSourcePicker.Load( Usage.Src, null, string.Empty, string.Empty, false, false, true );
                uxDestPicker.Load( Usage.Dst, null, string.Empty, string.Empty, false, false, true );
            }
            UpdateEnabledState();
            mLoading.SetBusy(false);
        }

        internal void RefreshFromSettings()
        {
            // Tool tips on this panel and on both pickers follow the tray-notification setting.
            bool showToolTips = CopyScheduler.Config.ShowTrayNotifications;
            uxToolTip.Active = showToolTips;
            uxSourcePicker.SetToolTipActive(showToolTips);
            uxDestPicker.SetToolTipActive(showToolTips);
        }

        private void UpdateEnabledState()
        {
            uxSourcePicker.Enabled = uxDestPicker.Enabled = (mItem != null);
            // Each clear button is enabled only when the link reports a sub path on its own side.
            uxSourceSubfolder.Enabled = mItem != null && mItem.HasSourceSubPath();
            uxTargetSubfolder.Enabled = mItem != null && mItem.HasTargetSubPath();
        }

        internal void AddLinkChangedHandler( EventHandler<EventArgs> handler )
        {
            mOnLinkChangedEvents += handler;
        }

        internal void RemoveLinkChangedHandler( EventHandler<EventArgs> handler )
        {
            mOnLinkChangedEvents -= handler;
        }

        private void OnCopyLinkChangedEvents()
        {
            // Handlers get this panel as sender and empty arguments.
            if( !mLoading.IsBusy() )
            {
                mOnLinkChangedEvents?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Clears the source item and path, reloads the panel from the changed link, then raises
        /// one change event once the load has cleared the busy flag.
        /// </summary>
        private void onSourceClear(object sender, EventArgs e)
        {
            mItem.SetSourceItem(null);
            mItem.SourcePath = string.Empty;
            LoadLink( mItem );
            OnCopyLinkChangedEvents();
        }

        private void onTargetClear(object sender, EventArgs e)
        {
            mItem.SetTargetItem(null);
            mItem.TargetPath = string.Empty;
            LoadLink( mItem );
            OnCopyLinkChangedEvents();
        }
    }
}
