using System;
using System.Reflection;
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
    }
}
