/*
 * Menu handlers of the main window for the File and Storages menus: each opens its dialog in a
 * using block, so the dialog is disposed before anything is refreshed. Import, restore and drive
 * management then reload the grid so it shows the changed registry.
 */
using System;
using System.Windows.Forms;
using Support;

namespace BitCopy
{
    public partial class MainForm
    {
        private void OnExport( object sender, EventArgs e )
        {
            using( var dialog = new ExportConfigurationDialog() )
                dialog.ShowDialog( this );
        }

        private void OnImport( object sender, EventArgs e )
        {
            using( var dialog = new ImportConfigurationDialog() )
            {
                dialog.ShowDialog( this );
                // ImportStarted is read while the dialog still exists; an import that never
                // started returns with nothing refreshed.
                if( !dialog.ImportStarted )
                    return;
            }
            // The status is published first, then the grid is rebuilt from the imported registry.
            CopyScheduler.PublishStatus();
            grid.Reload();
        }

        /// <summary>   A restore replaces the settings and the registry: everything is reloaded. </summary>
        private void OnRestore( object sender, EventArgs e )
        {
            using( var dialog = new RestoreConfigurationDialog() )
                if( dialog.ShowDialog( this ) != DialogResult.OK )
                    return;
            CopyScheduler.PublishStatus();
            grid.Reload();
            // The colours come back in the order BuildContent built the legends in, so colors[i]
            // belongs to legends[i]; both hold three entries.
            ColorSetting[] colors = LegendColors();
            for( int i = 0; i < legends.Count; i++ )
                legends[ i ].BindLegend( colors[ i ] );
            // Running the settings handler again reapplies every tooltip setting from the restored
            // settings.
            OnSettingsChanged( this, EventArgs.Empty );
        }

        /// <summary>   The colour settings the legends show, in their order. </summary>
        private static ColorSetting[] LegendColors()
        {
            return new[] { CopyScheduler.Config.RunningColor, CopyScheduler.Config.QueuedColor, CopyScheduler.Config.DriveUnavailableColor };
        }

        private void OnManageDrives( object sender, EventArgs e )
        {
            using( var dialog = new ManageDrivesDialog() )
                dialog.ShowDialog( this );
            // The grid is reloaded on any dialog result, not only on OK.
            grid.Reload( false, false );
        }

        private void OnCredentials( object sender, EventArgs e )
        {
            using( var dialog = new NetworkCredentialsDialog() )
                dialog.ShowDialog( this );
        }
    }
}
