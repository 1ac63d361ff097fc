/*
 * Stand-in for Visual Studio as the host of add-ins: records itself as installed, finds the .AddIn
 * manifests in its look-in folders, loads and connects the add-ins, and runs their commands on its
 * UI thread, as a menu click does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using EnvDTE;
using EnvDTE80;
using Extensibility;
using Microsoft.Win32;
using Thread = System.Threading.Thread;

namespace VisualStudio
{
    public class Host
    {
        private static Control ui;
        public readonly string Version;
        public readonly Dte Dte;
        public readonly List<AddInInfo> AddIns = new List<AddInInfo>();

        /// <summary>Starts the IDE of a version (2005/2008/2010 or 8.0/9.0/10.0) in a language (1033 or 2052).</summary>
        public Host(string version, int localeId)
        {
            Version = version.Contains(".") ? version : new Dictionary<string, string> { { "2005", "8.0" }, { "2008", "9.0" }, { "2010", "10.0" } }[version];
            Dte = new Dte(Version, localeId);
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Dte.RegistryRoot + @"\General"))
                k.SetValue("OnRun", 1);
            StartUiThread();
        }

        private static void StartUiThread()
        {
            if (ui != null) return;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                ui = new Control();
                ui.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
        }

        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        public void OnUi(Action action)
        {
            ui.Invoke(action);
        }

        public DTE2 Application2 { get { return Automation.Wrap<DTE2>(Dte); } }

        /// <summary>Loads the add-ins whose manifests lie in the look-in folders and target this version.</summary>
        public void LoadAddIns()
        {
            string[] folders;
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Dte.RegistryRoot + @"\AutomationOptions\LookInFolders"))
                folders = k.GetValueNames();
            // Value names are used as folder paths as they stand; Visual Studio also expands
            // tokens such as %VSMYDOCUMENTS% in them, which this stub does not, so such folders
            // are skipped here.
            foreach (string folder in folders.Where(Directory.Exists))
            {
                foreach (string file in Directory.GetFiles(folder, "*.AddIn"))
                {
                    XmlDocument x = new XmlDocument();
                    x.Load(file);
                    XmlNamespaceManager ns = new XmlNamespaceManager(x.NameTable);
                    ns.AddNamespace("e", "http://schemas.microsoft.com/AutomationExtensibility");
                    if (x.SelectSingleNode("//e:HostApplication/e:Version", ns).InnerText != Version) continue;
                    string assembly = Path.Combine(folder, x.SelectSingleNode("//e:Addin/e:Assembly", ns).InnerText);
                    string className = x.SelectSingleNode("//e:Addin/e:FullClassName", ns).InnerText;
                    AddInInfo info = new AddInInfo { ProgID = className, SatelliteDllPath = assembly, Host = Dte };
                    OnUi(() =>
                    {
                        // Only OnConnection is called, always with ext_cm_Startup; Visual Studio
                        // also uses other connect modes for add-ins loaded later and calls
                        // OnAddInsUpdate and OnStartupComplete, which this stub never does.
                        info.Object = Assembly.LoadFrom(assembly).CreateInstance(className);
                        Array custom = new object[0];
                        ((IDTExtensibility2)info.Object).OnConnection(Application2, ext_ConnectMode.ext_cm_Startup, Automation.Wrap<AddIn>(info), ref custom);
                    });
                    AddIns.Add(info);
                    Console.WriteLine("Loaded " + className + " from " + assembly);
                }
            }
        }

        private AddInInfo Owner(string commandName)
        {
            return AddIns.FirstOrDefault(a => commandName.StartsWith(a.ProgID + "."));
        }

        public vsCommandStatus QueryStatus(string commandName)
        {
            vsCommandStatus status = vsCommandStatus.vsCommandStatusUnsupported;
            AddInInfo owner = Owner(commandName);
            if (owner != null)
                OnUi(() =>
                {
                    object text = null;
                    ((IDTCommandTarget)owner.Object).QueryStatus(commandName, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
                });
            return status;
        }

        /// <summary>Runs a command as a menu click does: QueryStatus, then Exec if it is enabled.</summary>
        public bool Run(string commandName)
        {
            bool handled = false;
            if ((QueryStatus(commandName) & vsCommandStatus.vsCommandStatusEnabled) == 0) return false;
            OnUi(() =>
            {
                object varIn = null, varOut = null;
                ((IDTCommandTarget)Owner(commandName).Object).Exec(commandName, vsCommandExecOption.vsCommandExecOptionDoDefault, ref varIn, ref varOut, ref handled);
            });
            return handled;
        }

        /// <summary>Opens a text file as the active document, with the given characters selected.</summary>
        public void Open(string path, int selectionStart, int selectionLength)
        {
            Dte.Document = new Doc { Content = File.ReadAllText(path), SelectionStart = selectionStart, SelectionLength = selectionLength };
        }

        public string Menus()
        {
            StringBuilder b = new StringBuilder();
            foreach (Bar bar in Dte.Bars.Values)
            {
                b.AppendLine("[" + bar.Name + "]");
                Print(bar, "  ", b);
            }
            return b.ToString();
        }

        private static void Print(Bar bar, string indent, StringBuilder b)
        {
            foreach (Ctl c in bar.Items.ToArray())
            {
                b.AppendLine(indent + c.Caption + (c.CommandName == null ? "" : "  (" + c.CommandName + ")"));
                if (c.SubBar != null) Print(c.SubBar, indent + "  ", b);
            }
        }

        /// <summary>Unloads the add-ins: ext_dm_UserClosed, or ext_dm_HostShutdown when the IDE quits.</summary>
        public void Disconnect(ext_DisconnectMode mode)
        {
            // Visual Studio calls OnBeginShutdown before disconnecting add-ins at shutdown; this
            // stub goes straight to OnDisconnection.
            foreach (AddInInfo a in AddIns)
                OnUi(() =>
                {
                    Array custom = new object[0];
                    ((IDTExtensibility2)a.Object).OnDisconnection(mode, ref custom);
                });
            AddIns.Clear();
        }
    }
}
