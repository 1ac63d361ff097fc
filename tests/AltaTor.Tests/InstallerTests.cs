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
    [Collection("registry")]
    public class InstallerTests
    {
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
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        internal static void Call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        [Fact]
        public void OpenEnablesInstalledIdeAndLastPath()
        {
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
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            return f;
        }

        static string[] LookIn()
        {
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(new IDE(2008).RegistryPath_LookInFolders))
                return k.GetValueNames();
        }

        [Fact]
        public void InstallCopiesFilesAndRegistersFolder()
        {
            string first = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string second = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            IDE vs = new IDE(2008);
            using (FMain f = Open(first))
            {
                Call(f, "InstallFor", vs, 4, 2);
                string folder = Path.Combine(first, "Selvivex.com", "AltaTor", "Visual Studio 2008");
                foreach (string file in new[] { "AltaTor.Addin.dll", "AltaTor Resources.dll", "AltaTor Share.dll", "uoLib.dll" })
                    Assert.True(File.Exists(Path.Combine(folder, file)), file);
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
                string folder = (string)ShareFunctions.GetCfgRegistry(vs.RegistryPath_ConfigForCurrentIDE, "AddinFolder", null);
                Call(f, "UnInstallFor", vs);
                Assert.False(Directory.Exists(folder));
                Assert.DoesNotContain(folder, LookIn());
                Assert.Null(Registry.CurrentUser.OpenSubKey(vs.RegistryPath_ConfigForCurrentIDE));
            }
        }
    
        /// <summary>Runs a call that ends in a modal message box, waits for the box and closes it.</summary>
        internal static Form Dismiss(Action call, Func<Form, bool> isTheBox)
        {
            Task run = Task.Run(call);
            Form box = null;
            for (int i = 0; i < 100 && box == null; i++, Thread.Sleep(100))
                box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && isTheBox(f));
            if (box != null) box.BeginInvoke(new Action(() => box.Close()));
            Assert.True(run.Wait(10000));
            return box;
        }

        [Fact]
        public void InstallRefusesNoPathOrNoIde()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            using (FMain f = Open(" "))
            {
                Assert.NotNull(Dismiss(() => Call(f, "buInstall_Click", f, EventArgs.Empty), b => b.GetType().Name == "MessageBoxForm"));
                Field<TextBox>(f, "tbPath").Text = path;
                Field<CheckBox>(f, "checkBox2008").Checked = false;
                Assert.NotNull(Dismiss(() => Call(f, "buInstall_Click", f, EventArgs.Empty), b => b.GetType().Name == "MessageBoxForm"));
                Thread.Sleep(500);
                Assert.False(Directory.Exists(path));
            }
        }

        [Fact]
        public void CloseAsksUnlessInstalled()
        {
            using (FMain f = Open(Path.GetTempPath()))
            {
                FormClosingEventArgs e = new FormClosingEventArgs(CloseReason.UserClosing, false);
                Assert.NotNull(Dismiss(() => Call(f, "FMain_FormClosing", f, e), b => b.Text == "要退出？"));
                Assert.True(e.Cancel);

                f.GetType().GetField("isInstallOk", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, true);
                e = new FormClosingEventArgs(CloseReason.UserClosing, false);
                Call(f, "FMain_FormClosing", f, e);
                Assert.False(e.Cancel);
            }
        }
    }
}
