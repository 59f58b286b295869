/*
 * Tests drive MainForm through its start. The first test begins with a fresh data root and process
 * and captures the text of any message box. Showing the form then ends with message 706: the form
 * is disposed, no instance remains and no grid is built. The second test starts the form through
 * TestEnv, finds its grids and summary panel, and checks that ShowSelf, called from another
 * thread, brings a minimized window back to normal.
 */
using System.Threading;
using System.Windows.Forms;
using BitCopy;
using Localization;
using Support;
using Xunit;

namespace App.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void TheStartEndsAtTheLicenceCheckWithItsMessage()
        {
            TestEnv.NewDataRoot();
            TestEnv.NewProcess();
            string shown = null;
            // The box is answered OK and its text kept in shown, so the assert can compare it.
            TestEnv.OnMessageBox(DialogResult.OK, text => shown = text);

            var form = new MainForm();
            form.Show();
            Application.DoEvents();

            Assert.Equal(StringTable.GetString706(), shown);
            Assert.True(form.IsDisposed);
            Assert.Null(MainForm.Instance);
            Assert.Null(TestEnv.Find<CopyWrappersGridView>(form));
            CopyScheduler.Shutdown(false);
        }

        [Fact]
        public void BehindTheCheckTheWindowOpensWithItsContentAndComesForward()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            Assert.Same(form, MainForm.Instance);
            Assert.NotNull(TestEnv.Find<CopyWrappersGridView>(form));
            Assert.NotNull(TestEnv.Find<SchedulersGridView>(form));
            Assert.NotNull(TestEnv.Find<CopyRunSummaryPanel>(form));

            form.WindowState = FormWindowState.Minimized;
            // ShowSelf runs on a separate thread and Join waits for it; DoEvents then runs the
            // form's pending messages before the window state is checked.
            var listener = new Thread(() => MainForm.Instance.ShowSelf());
            listener.Start();
            listener.Join();
            Application.DoEvents();
            Assert.Equal(FormWindowState.Normal, form.WindowState);

            form.Close();
            Assert.Null(MainForm.Instance);
        }
    }
}
