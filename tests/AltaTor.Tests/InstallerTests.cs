/*
 * Drives the installer form FMain through reflection on its private fields and methods, and checks
 * what install and uninstall leave on disk and under the current user's registry. Open builds the
 * form and runs FMain_Load on the test thread, for direct calls of InstallFor and UnInstallFor.
 * Show creates the form on one shared background STA thread with a message loop, so Click, Quit
 * and Dismiss can press buttons through Invoke while the test thread finds and answers the modal
 * boxes. SetOnRun decides which IDE versions look installed, and AddinFixture reuses Open and
 * Call.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Reflection;
using System.Xml;
using System.Windows.Forms;
using AltaTor.Share;
using AltaTor_Installer;
using Microsoft.Win32;
using Xunit;

namespace AltaTor.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so Dispose runs after
    /// every test.
    /// </summary>
    [Collection("registry")]
    public class InstallerTests : IDisposable
    {
        /// <summary>Answers any box a failed test left open, so that the next tests and the run can end.</summary>
        public void Dispose()
        {
            // ToArray takes a snapshot before any box closes. BeginInvoke posts the answer to the
            // box's own thread without waiting, and setting DialogResult ends the modal box.
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(b => b.GetType().Name == "MessageBoxForm").ToArray())
                box.BeginInvoke(new Action(() => box.DialogResult = DialogResult.Yes));
        }

        /// <summary>
        /// For 2005, 2008 and 2010, this writes OnRun = 1 under the General key of each listed
        /// version and deletes the value for the others; keys that are missing are skipped. For
        /// example, SetOnRun(2008) leaves only 2008 marked.
        /// </summary>
        internal static void SetOnRun(params int[] versions)
        {
            foreach (int v in new[] { 2005, 2008, 2010 })
            {
                string path = new IDE(v).RegistryPath_IDE + @"\General";
                if (Array.IndexOf(versions, v) >= 0)
                    Registry.CurrentUser.CreateSubKey(path).SetValue("OnRun", 1);
                else
                    using (RegistryKey k = Registry.CurrentUser.OpenSubKey(path, true))
                        if (k != null) k.DeleteValue("OnRun", false);
            }
        }

        internal static T Field<T>(object o, string name)
        {
            // Only non-public instance fields are searched. A wrong name makes GetField return
            // null, so GetValue throws NullReferenceException and the test fails.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        internal static void Call(object o, string name, params object[] args)
        {
            // Invoke wraps any exception thrown by the method in a TargetInvocationException.
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        [Fact]
        public void OpenEnablesInstalledIdeAndLastPath()
        {
            // With only 2008 marked, only the 2008 box should be enabled and checked. The path box
            // should show the last InstallPath.
            SetOnRun(2008);
            ShareFunctions.SetCfgRegistry(Const.RegistryPath_AltaTorRoot, "InstallPath", "/tmp/last");
            using (FMain f = new FMain())
            {
                Call(f, "FMain_Load", f, EventArgs.Empty);
                Assert.True(Field<CheckBox>(f, "checkBox2008").Enabled && Field<CheckBox>(f, "checkBox2008").Checked);
                Assert.False(Field<CheckBox>(f, "checkBox2005").Enabled || Field<CheckBox>(f, "checkBox2005").Checked);
                Assert.False(Field<CheckBox>(f, "checkBox2010").Enabled);
                Assert.Equal("/tmp/last", Field<TextBox>(f, "tbPath").Text);
            }
        }
    
        internal static FMain Open(string path)
        {
            SetOnRun(2008);
            FMain f = new FMain();
            Call(f, "FMain_Load", f, EventArgs.Empty);
            Field<TextBox>(f, "tbPath").Text = path;
            // The current directory is reset to the test binaries' folder because other tests,
            // such as GoToWebOpensTheSite, change it.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            return f;
        }

        static string[] LookIn()
        {
            // CreateSubKey makes a missing key read as an empty list instead of null.
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(new IDE(2008).RegistryPath_LookInFolders))
                return k.GetValueNames();
        }

        /// <summary>
        /// A control created on the shared UI thread; its handle is what Invoke marshals to. It
        /// stays null until the first Show and is then kept for the rest of the run.
        /// </summary>
        private static Control ui;

        /// <summary>Opens the installer, with the path filled in, on one UI thread that all the tests share.</summary>
        internal static FMain Show(string path)
        {
            SetOnRun(2008);
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            if (ui == null)
            {
                ManualResetEvent ready = new ManualResetEvent(false);
                // The thread creates the control, signals, then runs a message loop with no form.
                // IsBackground lets the process end with the loop still running, and STA is the
                // apartment WinForms needs for dialogs.
                Thread thread = new Thread(() => { ui = new Control(); ui.CreateControl(); ready.Set(); Application.Run(); }) { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                // Waiting here makes sure ui is set before Invoke uses it.
                ready.WaitOne();
            }
            FMain f = null;
            // The form is created on the UI thread, so a later f.Invoke runs on that thread too.
            ui.Invoke(new Action(() => { f = new FMain(); f.Show(); Field<TextBox>(f, "tbPath").Text = path; }));
            return f;
        }

        /// <summary>Clicks the button as a user does and closes the message box it leads to, which must say text.</summary>
        internal static void Click(FMain f, string button, string text)
        {
            // The click runs inside a Task because PerformClick blocks until its modal box closes.
            // The box is matched by its private msgbox_text field.
            Assert.NotNull(Dismiss(() => f.Invoke(new Action(Field<Button>(f, button).PerformClick)),
                b => b.GetType().Name == "MessageBoxForm" && Field<string>(b, "msgbox_text") == text));
        }

        /// <summary>Closes the installer with its close button, answers Yes to its question and waits for it to end.</summary>
        internal static void Quit(FMain f)
        {
            // The question is answered with Yes, then the test waits up to 10 s for the form to be
            // disposed.
            Assert.NotNull(Dismiss(() => f.Invoke(new Action(Field<Button>(f, "buClose").PerformClick)), b => b.Text == "要退出？", b => b.DialogResult = DialogResult.Yes));
            Assert.True(SpinWait.SpinUntil(() => f.IsDisposed, 10000));
        }

        [Fact]
        public void InstallCopiesFilesAndRegistersFolder()
        {
            string first = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string second = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            IDE vs = new IDE(2008);
            using (FMain f = Open(first))
            {
                // Installs for 2008; the arguments 4 and 2 are passed to InstallFor as they are.
                Call(f, "InstallFor", vs, 4, 2);
                string folder = Path.Combine(first, "Selvivex.com", "AltaTor", "Visual Studio 2008");
                foreach (string file in new[] { "AltaTor.Addin.dll", "AltaTor Resources.dll", "AltaTor Share.dll", "uoLib.dll" })
                    Assert.True(File.Exists(Path.Combine(folder, file)), file);
                // Only the file with the version in its name is written. Its Assembly element
                // holds the full dll path, and its Version is 9.0, the number of IDE version 2008.
                Assert.False(File.Exists(Path.Combine(folder, "AltaTor For Visual Studio.AddIn")));
                XmlDocument x = new XmlDocument();
                x.Load(Path.Combine(folder, "AltaTor For Visual Studio 2008.AddIn"));
                Assert.Equal(Path.Combine(folder, "AltaTor.Addin.dll"), x.GetElementsByTagName("Assembly")[0].InnerText);
                Assert.Equal("9.0", x.GetElementsByTagName("Version")[0].InnerText);
                Assert.Contains(folder, LookIn());
                Assert.Equal(folder, ShareFunctions.GetCfgRegistry(vs.RegistryPath_ConfigForCurrentIDE, "AddinFolder", null));
                Assert.Equal("#endregion", ShareFunctions.GetCfgRegistry(vs.RegistryPath_ConfigForCurrentIDE, "CodeFoot", null));
                Assert.StartsWith("// Author:", (string)ShareFunctions.GetCfgRegistry(vs.RegistryPath_ConfigForCurrentIDE, "CodeHead", null));
                Assert.Equal(ShareFunctions.GetVersion().ToString(), ShareFunctions.GetCfgRegistry(vs.RegistryPath_ConfigForCurrentIDE, "Version", null));

                // Installing again to a second path replaces the first folder in LookIn. The
                // uninstall at the end clears what the test added.
                Field<TextBox>(f, "tbPath").Text = second;
                Call(f, "InstallFor", vs, 4, 2);
                Assert.DoesNotContain(folder, LookIn());
                Assert.Contains(Path.Combine(second, "Selvivex.com", "AltaTor", "Visual Studio 2008"), LookIn());
                Call(f, "UnInstallFor", vs);
            }
        }

        [Fact]
        public void UninstallRemovesFolderEntryAndConfig()
        {
            IDE vs = new IDE(2008);
            using (FMain f = Open(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())))
            {
                Call(f, "InstallFor", vs, 4, 2);
                // The folder is read before uninstalling, because uninstall removes the whole
                // config key.
                string folder = (string)ShareFunctions.GetCfgRegistry(vs.RegistryPath_ConfigForCurrentIDE, "AddinFolder", null);
                Call(f, "UnInstallFor", vs);
                Assert.False(Directory.Exists(folder));
                Assert.DoesNotContain(folder, LookIn());
                Assert.Null(Registry.CurrentUser.OpenSubKey(vs.RegistryPath_ConfigForCurrentIDE));
            }
        }
    
        /// <summary>Runs a call that leads to a modal box, waits for the box and answers it (by default with Cancel).</summary>
        internal static Form Dismiss(Action call, Func<Form, bool> isTheBox, Action<Form> answer = null)
        {
            // The call runs on the thread pool because it blocks until the box is answered. The
            // loop polls for up to 100 × 100 ms = 10 s.
            Task run = Task.Run(call);
            Form box = null;
            for (int i = 0; i < 100 && box == null; i++, Thread.Sleep(100))
                box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && isTheBox(f));
            // The answer is posted to the box's own thread; it defaults to Cancel. When no box is
            // found, the call stays blocked, run.Wait fails and null is returned.
            if (box != null) box.BeginInvoke(new Action(() => (answer ?? (b => b.DialogResult = DialogResult.Cancel))(box)));
            Assert.True(run.Wait(10000));
            return box;
        }

        [Fact]
        public void InstallRefusesNoPathOrNoIde()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // A path of a single space counts as no path.
            FMain f = Show(" ");
            Click(f, "buInstall", "请选择安装路径！");
            // Unchecking 2008, the only IDE that SetOnRun left enabled, leaves no IDE chosen.
            f.Invoke(new Action(() => { Field<TextBox>(f, "tbPath").Text = path; Field<CheckBox>(f, "checkBox2008").Checked = false; }));
            Click(f, "buInstall", "请选择一个要安装插件的IDE环境！");
            // The pause gives any install that did start time to create the folder before the
            // check.
            Thread.Sleep(500);
            Assert.False(Directory.Exists(path));
            Quit(f);
        }

        [Fact]
        public void BrowseSetsThePathOnOkOnly()
        {
            FMain f = Show(Path.GetTempPath());
            // Cancel must keep the temp path; OK must then store the Personal folder.
            foreach (string button in new[] { "Cancel", "OK" })
            {
                // Picks the home folder (Personal, under My Computer) in the dialog's tree, then clicks the button.
                Assert.NotNull(Dismiss(() => f.Invoke(new Action(Field<Button>(f, "buGetPath").PerformClick)),
                    d => d.Controls.OfType<Label>().Any(l => l.Text == "插件将会安装到下面您选择的位置") && d.Controls.OfType<TreeView>().Any(t => t.Nodes.Count > 0), d =>
                    {
                        TreeView tree = d.Controls.OfType<TreeView>().First();
                        tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "Personal");
                        d.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
                    }));
                Assert.Equal(button == "OK" ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : Path.GetTempPath(), Field<TextBox>(f, "tbPath").Text);
            }
            Quit(f);
        }

        [Fact]
        public void CloseAsksUnlessInstalled()
        {
            FMain f = Show(Path.GetTempPath());
            // Dismiss answers the question with Cancel by default, so the form stays open.
            Assert.NotNull(Dismiss(() => f.Invoke(new Action(Field<Button>(f, "buClose").PerformClick)), b => b.Text == "要退出？"));
            Assert.True(f.Visible);
            // When isInstallOk is true, the close button closes the form without asking.
            // PerformClick runs inside Invoke, so the form is disposed before the check.
            f.GetType().GetField("isInstallOk", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, true);
            f.Invoke(new Action(Field<Button>(f, "buClose").PerformClick));
            Assert.True(f.IsDisposed);
        }
    }
}
