/*
 * Exercises the installed add-in through a Host. The tests cover the menus it adds in the IDE's
 * language, which commands its QueryStatus reports, the windows its commands open, and what each
 * disconnect mode does to its menu. Each test starts its own host through the shared fixture and
 * disconnects it before ending. Windows are found by their form type name.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Thread = System.Threading.Thread;
using System.Threading.Tasks;
using System.Windows.Forms;
using AltaTor.Share;
using EnvDTE;
using Extensibility;
using VisualStudio;
using Xunit;
using static AltaTor.Tests.AddinFixture;

namespace AltaTor.Tests
{
    [Collection("registry")]
    public class AddinTests
    {
        private readonly AddinFixture fixture;

        public AddinTests(AddinFixture fixture)
        {
            this.fixture = fixture;
        }

        static void CloseWindows(Host host)
        {
            // The close runs through OnUi because MForm belongs to the host's UI thread.
            Form window = Window(host, "MForm");
            host.OnUi(() => window.Close());
        }

        [Fact]
        public void LoadAddsMenusInTheIdesLanguage()
        {
            // 2052 is the Simplified Chinese locale id, so the expected captions are the Chinese
            // ones.
            Host host = fixture.Start(2052);
            // host.Menus renders each bar in brackets, nests each level two spaces deeper and puts
            // the command name in parentheses. The trailing empty string supplies the final
            // newline.
            Assert.Equal(string.Join(Environment.NewLine, new[] {
                "[MenuBar]", "  AltaTor",
                "    代码库网站  (AltaTor.Connect.GoToWeb)", "    我的收藏  (AltaTor.Connect.Favorite)",
                "    我的贡献", "      已通过  (AltaTor.Connect.Passed)", "      未通过  (AltaTor.Connect.UnPassed)", "      审核中  (AltaTor.Connect.Checking)",
                "    代码库  (AltaTor.Connect.Lib)",
                "[Code Window]", "  分享到 AltaTor  (AltaTor.Connect.PostToAltaTor)", "" }), host.Menus());
            Assert.Contains("<AltaTor> 加载成功\n", Output(host));
            host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
        }

        [Fact]
        public void QueryStatusEnablesOnlyAltaTorCommands()
        {
            Host host = fixture.Start(1033);
            // Queried through the host, an AltaTor command reports both supported and enabled.
            Assert.Equal(vsCommandStatus.vsCommandStatusSupported | vsCommandStatus.vsCommandStatusEnabled, host.QueryStatus("AltaTor.Connect.Lib"));
            IDTCommandTarget connect = (IDTCommandTarget)host.AddIns[0].Object;
            vsCommandStatus status = vsCommandStatus.vsCommandStatusUnsupported;
            object text = null;
            // status starts as Unsupported. After a foreign command and an AltaTor command queried
            // with the name text wanted, it is still Unsupported, so neither call marks anything.
            connect.QueryStatus("Edit.Copy", vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
            connect.QueryStatus("AltaTor.Connect.Lib", vsCommandStatusTextWanted.vsCommandStatusTextWantedName, ref status, ref text);
            Assert.Equal(vsCommandStatus.vsCommandStatusUnsupported, status);
            host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
        }

        [Fact]
        public void LibraryCommandsOpenTheWindow()
        {
            Host host = fixture.Start(1033);
            foreach (string name in new[] { "Lib", "Favorite", "Passed" })
            {
                // Each of the three commands must report handled and open MForm owned by
                // BackgroundForm.
                Assert.True(host.Run("AltaTor.Connect." + name));
                Form back = Window(host, "BackgroundForm");
                Assert.NotNull(back);
                Assert.Same(back, Window(host, "MForm").Owner);
                CloseWindows(host);
            }
            host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
        }

        [Fact]
        public void GoToWebOpensTheSite()
        {
            // Mono here hands no URL to xdg-open; it runs "http://host:port" as the relative path
            // http:/host:port when that is an executable, so a recording script stands there.
            string cwd = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string opener = Path.Combine(cwd, "http:", fixture.UrlHead.Substring("http://".Length));
            Directory.CreateDirectory(Path.GetDirectoryName(opener));
            // The script creates a file named after itself plus ".opened", which marks that it
            // ran.
            File.WriteAllText(opener, "#!/bin/sh\ntouch \"$0.opened\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + opener + "\"").WaitForExit();
            string before = Environment.CurrentDirectory;
            // The relative path only resolves from cwd. The finally block restores the old
            // directory because other tests depend on it.
            Environment.CurrentDirectory = cwd;
            try
            {
                Host host = fixture.Start(1033);
                Assert.True(host.Run("AltaTor.Connect.GoToWeb"));
                // This waits up to 100 × 100 ms = 10 s for the marker file.
                for (int i = 0; i < 100 && !File.Exists(opener + ".opened"); i++) Thread.Sleep(100);
                Assert.True(File.Exists(opener + ".opened"));
                host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
            }
            finally
            {
                Environment.CurrentDirectory = before;
            }
        }

        [Fact]
        public void PostToAltaTorNeedsASelection()
        {
            Host host = fixture.Start(1033);
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "int a = 1;");
            host.Open(file, 0, 0);
            bool handled = false;
            // With the arguments 0, 0, the command shows the "AltaTor 提示" box, which Dismiss
            // answers with Cancel. The command still reports handled but opens no window.
            Assert.NotNull(InstallerTests.Dismiss(() => handled = host.Run("AltaTor.Connect.PostToAltaTor"), f => f.Text == "AltaTor 提示"));
            Assert.True(handled);
            Assert.Null(Window(host, "BackgroundForm"));

            // With the arguments 4, 5, the same command opens the background window with no box.
            host.Open(file, 4, 5);
            Assert.True(host.Run("AltaTor.Connect.PostToAltaTor"));
            Assert.NotNull(Window(host, "BackgroundForm"));
            CloseWindows(host);
            host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
        }

        [Fact]
        public void UnloadRemovesTheMenuButShutdownLeavesIt()
        {
            Host host = fixture.Start(1033);
            host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
            // A host shutdown leaves the one menu bar item in place.
            Assert.Single(host.Dte.Bars["MenuBar"].Items);
            // A second host loads the same installed add-in; closing it as a user removes the
            // item.
            host = fixture.Start(1033);
            host.Disconnect(ext_DisconnectMode.ext_dm_UserClosed);
            Assert.Empty(host.Dte.Bars["MenuBar"].Items);
        }
    }
}
