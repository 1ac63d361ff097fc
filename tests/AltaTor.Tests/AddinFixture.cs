/*
 * Sets up the shared state for the registry test collection: a local web server on a free loopback
 * port, whose address goes into the AltaTor registry root as UrlHead, and the add-in installed
 * through the installer form for IDE version 2010. Tests call Start to launch a host that loads
 * the add-in, which then waits for the welcome text in the AltaTor output pane. The static helpers
 * read that pane, the visible forms and the per-IDE config values. Dispose stops only the server,
 * so the installed files and registry values stay in place.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AltaTor.Share;
using AltaTor_Installer;
using AltaTorSite;
using VisualStudio;
using Xunit;

namespace AltaTor.Tests
{
    /// <summary>
    /// xUnit creates one AddinFixture for all classes marked [Collection("registry")] and runs
    /// those classes one after another, so they never touch the same registry keys at the same
    /// time.
    /// </summary>
    [CollectionDefinition("registry")]
    public class RegistryCollection : ICollectionFixture<AddinFixture>
    {
    }

    /// <summary>
    /// The site stand-in on a free loopback port with UrlHead pointed at it, and the add-in installed
    /// by the installer for VS 2010 (the installer's own tests work on VS 2008).
    /// </summary>
    public class AddinFixture : IDisposable
    {
        /// <summary>
        /// This is static so that Config and ClearConfig, which test classes import with "using
        /// static", can reach the 2010 config path without an instance.
        /// </summary>
        public static readonly IDE Vs = new IDE(2010);
        public readonly string UrlHead;
        private readonly Site site;

        public AddinFixture()
        {
            // Binding port 0 lets the system choose a free port. The listener is stopped once the
            // port is read, so that Site can bind that same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            site = new Site(port);
            site.Start();
            UrlHead = "http://127.0.0.1:" + port;
            // UrlHead must be in the registry before any host loads the add-in, so that the add-in
            // sends its requests to this local server.
            ShareFunctions.SetCfgRegistry(Const.RegistryPath_AltaTorRoot, "UrlHead", UrlHead);
            // The add-in is installed into a new random folder under the temp path. Open also
            // resets the current directory to the test binaries' folder.
            using (FMain f = InstallerTests.Open(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())))
                InstallerTests.Call(f, "InstallFor", Vs, 4, 3);
        }

        /// <summary>Starts the IDE, which loads the installed add-in, and waits for its start-up work to end.</summary>
        public Host Start(int localeId)
        {
            Host host = new Host("2010", localeId);
            host.LoadAddIns();
            string welcome = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "welcome.txt")).Trim();
            // This polls for up to 200 × 100 ms = 20 s. On timeout the host is still returned, so
            // a test then fails on its own assertions instead of hanging.
            for (int i = 0; i < 200 && !Output(host).Contains(welcome); i++) Thread.Sleep(100);
            return host;
        }

        public static string Output(Host host)
        {
            // A missing pane yields an empty string, so Contains checks fail instead of throwing.
            Pane pane = host.Dte.Panes.FirstOrDefault(p => p.Name == "AltaTor");
            return pane == null ? string.Empty : pane.Text.ToString();
        }

        public static Form[] OpenForms(Host host)
        {
            Form[] forms = null;
            // Application.OpenForms is read on the host's UI thread; the array filled inside the
            // callback is read after OnUi returns. Hidden forms are left out.
            host.OnUi(() => forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray());
            return forms;
        }

        public static Form Window(Host host, string typeName)
        {
            // Forms are matched by type name; the first match wins, and null means none is open.
            return OpenForms(host).FirstOrDefault(f => f.GetType().Name == typeName);
        }

        public static object Config(string name)
        {
            // The null default makes an absent value come back as null, which tests assert
            // directly.
            return ShareFunctions.GetCfgRegistry(Vs.RegistryPath_ConfigForCurrentIDE, name, null);
        }

        public static void ClearConfig(params string[] names)
        {
            // CreateSubKey opens the key, or creates it if it is missing. DeleteValue with false
            // ignores names that are absent, so clearing values that were never set does not
            // throw.
            using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Vs.RegistryPath_ConfigForCurrentIDE))
                foreach (string name in names) k.DeleteValue(name, false);
        }

        public void Dispose()
        {
            site.Stop();
        }
    }
}
