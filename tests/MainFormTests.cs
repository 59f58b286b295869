using System.Threading;
using System.Windows.Forms;
using BitCopy;
using Xunit;

namespace App.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void MainWindowOpensAndComesForward()
        {
            using( var form = new MainForm() )
            {
                form.Show();
                Application.DoEvents();
                Assert.Same( form, MainForm.It );

                form.WindowState = FormWindowState.Minimized;
                var listener = new Thread( () => MainForm.It.ShowSelf() );
                listener.Start();
                listener.Join();
                Application.DoEvents();
                Assert.Equal( FormWindowState.Normal, form.WindowState );

                form.Close();
                Assert.Null( MainForm.It );
            }
        }
    }
}
