using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BitCopy;
using Support;

namespace App.Tests
{
    /// <summary>
    /// Starts the program as Program.Main does, each time in a fresh data folder, and drives its
    /// windows: menu commands, and the modal dialogs they open.
    /// </summary>
    internal static class TestEnv
    {
        /// <summary>
        /// Mono's Form.Dispose detaches a form from its owner also when the finalizer calls it; a
        /// dialog left for the finalizer until GDI+ has shut down at exit then throws there. The
        /// finalizers run before that: this handler is registered before GDI+ registers its own.
        /// </summary>
        static TestEnv()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) =>
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            };
        }

        /// <summary>   A new empty data folder for the program (it keeps its data under XDG_DATA_HOME here). </summary>
        internal static string NewDataRoot()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bitcopy-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            return dir;
        }

        /// <summary>   A new folder for the test's own files. </summary>
        internal static string NewFolder(params string[] files)
        {
            string dir = Path.Combine(Path.GetTempPath(), "bitcopy-files-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string file in files)
            {
                string path = Path.Combine(dir, file);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, file);
            }
            return dir;
        }

        /// <summary>   The scheduler's state as a new process has it. </summary>
        internal static void NewProcess()
        {
            CopyScheduler.Config = null;
            CopyScheduler.CopyRegistry = new CopySetRegistry();
            // The runs history the sets read from their silo folders on first use.
            ((System.Collections.IDictionary)typeof(AbsoluteCopySet).GetField("runHistories", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }

        /// <summary>   Starts the program behind the licence check and shows its main window. </summary>
        internal static MainForm Start()
        {
            NewProcess();
            CopyScheduler.Initialize();
            SplashScreen.CloseSplash();
            CopyScheduler.Config.AskToClose = false;
            CopyScheduler.Config.AskToRemove = false;
            var form = new MainForm();
            // As in MainForm.OnLoad, the window exists when the start goes on behind the check.
            form.CreateControl();
            IntPtr window = form.Handle;
            form.StartBehindLicenseCheck();
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>   Closes the program and starts it again on the same data folder. </summary>
        internal static MainForm Restart(MainForm form)
        {
            form.Close();
            Application.DoEvents();
            return Start();
        }

        internal static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T found)
                    return found;
                T inner = Find<T>(child);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        /// <summary>   Clicks the main menu's command with the given text. </summary>
        internal static void Click(MainForm form, string text)
        {
            ToolStripMenuItem item = Items(form.MainMenuStrip.Items).First(i => i.Text == text);
            item.PerformClick();
            Application.DoEvents();
        }

        private static System.Collections.Generic.IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
            {
                yield return item;
                foreach (ToolStripMenuItem inner in Items(item.DropDownItems))
                    yield return inner;
            }
        }

        /// <summary>   Runs act on the next window of type T that opens, from within its modal loop. </summary>
        internal static void OnDialog<T>(Action<T> act) where T : Form
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                timer.Stop();
                timer.Dispose();
                act(dialog);
            };
            timer.Start();
        }

        /// <summary>   Answers the next message box with the given button and hands on its text. </summary>
        internal static void OnMessageBox(DialogResult answer, Action<string> text = null)
        {
            OnDialog<Form>(box => { }); // keeps the loop turning until the box is there
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                if (box == null)
                    return;
                timer.Stop();
                timer.Dispose();
                text?.Invoke((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.DialogResult = answer;
            };
            timer.Start();
        }

        /// <summary>   Presses the dialog's OK button, which runs its checks and saving. </summary>
        internal static void PressOk(Form dialog)
        {
            var ok = dialog.AcceptButton as Button ?? All<Button>(dialog).First(b => b.DialogResult == DialogResult.OK);
            ok.PerformClick();
        }

        internal static System.Collections.Generic.IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T found)
                    yield return found;
                foreach (T inner in All<T>(child))
                    yield return inner;
            }
        }

        /// <summary>   A private field of the owner, looked up on its type and the types it derives from. </summary>
        internal static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }
    }
}
