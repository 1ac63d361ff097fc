/*
 * Entry object that the host creates when loading the add-in; the constructor publishes itself as
 * Connect.Instance, which Addin.Common reads. OnConnection keeps the host and add-in objects. For
 * the startup and UI-setup modes it starts a background thread that builds the AltaTor menus,
 * loads user info from the server, runs a timing callback and prints a welcome message. Commands
 * come back through QueryStatus and Exec by full name (CMDNAMEHEAD plus a short name), and Exec
 * maps each one to a page opened through Addin.Common.ShowForm or to the default browser. Progress
 * and errors go to an "AltaTor" output pane that ShowOutputMessage finds or creates on first use.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using Thread = System.Threading.Thread;
using System.Xml;
using EnvDTE;
using EnvDTE80;
using Extensibility;
using Microsoft.VisualStudio.CommandBars;
using System.Globalization;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using uoLib.Common;
namespace AltaTor
{
    /// <summary>The object for implementing an Add-in.</summary>
    /// <seealso class='IDTExtensibility2' />
    public partial class Connect : IDTExtensibility2, IDTCommandTarget
    {
        #region key settings
        /// <summary>
        /// Set by the constructor and null until the host creates the add-in; Common.IDE treats
        /// null as a 2008 host.
        /// </summary>
        public static Connect Instance { get; private set; }
        /// <summary>
        /// Prefix the host puts before each short command name; GetCommandFullName adds it, so
        /// "AltaTor.Connect." + "Lib" gives "AltaTor.Connect.Lib".
        /// </summary>
        public const string CMDNAMEHEAD = "AltaTor.Connect.";
        public const string CMDNAME_Favorite = "Favorite";

        public const string CMDNAME_Mine = "Mine";
        /// <summary>
        /// The three Mine names double as the type query value: Exec strips the prefix and passes
        /// "Passed", "UnPassed" or "Checking" to Mine.aspx.
        /// </summary>
        public const string CMDNAME_Mine_Passed = "Passed";
        public const string CMDNAME_Mine_UnPassed = "UnPassed";
        public const string CMDNAME_Mine_Checking = "Checking";
       
        public const string CMDNAME_Lib = "Lib";
        public const string CMDNAME_GoToWeb = "GoToWeb";
        public const string CMDNAME_PostToAltaTor = "PostToAltaTor";
        /// <summary>
        /// Command registered by AddNamedCommandLine.
        /// </summary>
        public const string CMDNAME_Line = "Line";
        #endregion
        /// <summary>
        /// Host automation root and this add-in's object. Both are set in OnConnection and must be
        /// set before commands, locale lookups or the output pane are used.
        /// </summary>
        internal DTE2 _applicationObject;
        internal AddIn _addInInstance;
        
        public string StartupPath
        {
            get
            {
                // Folder that holds the add-in's satellite DLL.
                return Path.GetDirectoryName(_addInInstance.SatelliteDllPath) ;
            }
        }
        /// <summary>
        /// Signature of the callback that InitThings runs once the background setup has loaded the
        /// user info.
        /// </summary>
        private delegate void InitCallBack();
        /// <summary>Implements the constructor for the Add-in object. Place your initialization code within this method.</summary>
        public Connect()
        {
            // Overwritten each time an instance is constructed, so the latest instance is the one
            // Common sees.
            AltaTor.Connect.Instance = this;
        }

        #region implement of IDTExtensibility2
        /// <summary>Implements the OnConnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being loaded.</summary>
        /// <param term='application'>Root object of the host application.</param>
        /// <param term='connectMode'>Describes how the Add-in is being loaded.</param>
        /// <param term='addInInst'>Object representing this Add-in.</param>
        /// <seealso class='IDTExtensibility2' />
        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            this._applicationObject = (DTE2)application;
            this._addInInstance = (AddIn)addInInst;
            // Other connect modes only store the two objects; no menus or user info are loaded.
            if (connectMode == ext_ConnectMode.ext_cm_AfterStartup
                || connectMode == ext_ConnectMode.ext_cm_Startup || connectMode == ext_ConnectMode.ext_cm_UISetup)
            {
                // The stopwatch is captured by the callback, so the logged time spans menu
                // creation and the user info request on the background thread, not just this
                // method. The callback drops the reference when it is done.
                Stopwatch sw = new Stopwatch();
                sw.Start();
                #region create another thread for the execution time 
                InitThings(connectMode, new InitCallBack(() =>
                  {
                      sw.Stop();
                      // GetLangStr returns the localized text, or the English key itself when no
                      // resource is found.
                      ShowOutputMessage(GetLangStr("Loaded successfully"));
                      if (AltaTor.Addin.Common.IsDebug)
                      {
                          ShowOutputMessage("DEBUG > 加载耗时: " + sw.ElapsedMilliseconds + "ms");
                      }
                      sw = null;
                  }));
                #endregion
            }
        }
        /// <summary>
        /// Runs on the setup thread. The request URL carries the encrypted user data from Common,
        /// and the text of the XML reply's //UserInfo/Alias node is saved as UserAlias when
        /// non-empty. A missing node makes SelectSingleNode return null, so the dereference throws
        /// and the catch reports failure. An empty reply skips parsing but still stores the version
        /// and reports success.
        /// </summary>
        private void GetUserInfo() {
            string url = Addin.Common.URLHead + "/Provider.ashx?do=GetUserInfo";
            url = Addin.Common.GetUrlWithEncryptData(url);
            string s = string.Empty;
            try
            {
                #region
                s = Functions.GetWebRequest(url, "", "GET",Encoding.UTF8);
                if (!string.IsNullOrEmpty(s))
                {
                    XmlDocument x = new XmlDocument();
                    // With no resolver, external resources named in the reply are not fetched.
                    x.XmlResolver = null;
                    x.LoadXml(s);
                    string alias =  x.SelectSingleNode("//UserInfo/Alias").FirstChild.Value;
                    if (!string.IsNullOrEmpty(alias)) {
                        Share.ShareFunctions.SetCfgRegistry(AltaTor.Addin.Common.IDE.RegistryPath_ConfigForCurrentIDE,"UserAlias",alias);
                    }
                    
                }
                // The version is stored whenever the request and parsing complete without
                // throwing.
                Share.ShareFunctions.SetCfgRegistry(AltaTor.Addin.Common.IDE.RegistryPath_ConfigForCurrentIDE, "Version", Addin.Common.AddinVersion);
                ShowOutputMessage("加载用户信息...成功");
                #endregion
            }
            catch {
                ShowOutputMessage("加载用户信息...失败");
            }
        }
        /// <summary>Implements the OnDisconnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being unloaded.</summary>
        /// <param term='disconnectMode'>Describes how the Add-in is being unloaded.</param>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class='IDTExtensibility2' />
        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
        {
            #region MyRegion
            // RemoveExistedAltaTorToolControl is called for every disconnect mode except host
            // shutdown.
            if (disconnectMode != ext_DisconnectMode.ext_dm_HostShutdown)
        	RemoveExistedAltaTorToolControl();
            #endregion
        }
        /// <summary>Implements the OnAddInsUpdate method of the IDTExtensibility2 interface. Receives notification when the collection of Add-ins has changed.</summary>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class='IDTExtensibility2' />		
        public void OnAddInsUpdate(ref Array custom)
        {
        }
        /// <summary>Implements the OnStartupComplete method of the IDTExtensibility2 interface. Receives notification that the host application has completed loading.</summary>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class='IDTExtensibility2' />
        public void OnStartupComplete(ref Array custom)
        {
        }
        /// <summary>Implements the OnBeginShutdown method of the IDTExtensibility2 interface. Receives notification that the host application is being unloaded.</summary>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class='IDTExtensibility2' />
        public void OnBeginShutdown(ref Array custom)
        {
        }

        #endregion

        #region implement of IDTCommandTarget
        /// <summary>Implements the QueryStatus method of the IDTCommandTarget interface. This is called when the command's availability is updated</summary>
        /// <param term='commandName'>The name of the command to determine state for.</param>
        /// <param term='neededText'>Text that is needed for the command.</param>
        /// <param term='status'>The state of the command in the user interface.</param>
        /// <param term='commandText'>Text requested by the neededText parameter.</param>
        /// <seealso class='Exec' />
        public void QueryStatus(string commandName, vsCommandStatusTextWanted neededText, ref vsCommandStatus status, ref object commandText)
        {
            // Only plain status queries are answered; text requests leave status untouched. Any
            // name with the prefix is reported as supported and enabled, including names that Exec
            // does not handle.
            if (neededText == vsCommandStatusTextWanted.vsCommandStatusTextWantedNone)
            {
                if (commandName.StartsWith(CMDNAMEHEAD))
                {
                    status = vsCommandStatus.vsCommandStatusSupported | vsCommandStatus.vsCommandStatusEnabled;
                    return;
                }
            }
        }
        /// <summary>Implements the Exec method of the IDTCommandTarget interface. This is called when the command is invoked.</summary>
        /// <param term='commandName'>The name of the command to execute.</param>
        /// <param term='executeOption'>Describes how the command should be run.</param>
        /// <param term='varIn'>Parameters passed from the caller to the command handler.</param>
        /// <param term='varOut'>Parameters passed from the command handler to the caller.</param>
        /// <param term='handled'>Informs the caller if the command was handled or not.</param>
        /// <seealso class='Exec' />
        public void Exec(string commandName, vsCommandExecOption executeOption, ref object varIn, ref object varOut, ref bool handled)
        {
            // handled stays false unless a branch finishes, and it also stays false when a branch
            // throws before setting it.
            handled = false;
            // Only the default execute option is acted on; any other option leaves the command
            // unhandled.
            if (executeOption == vsCommandExecOption.vsCommandExecOptionDoDefault)
            {
                #region
                // Each executed command name is logged, whether or not it matches a branch.
                ShowOutputMessage("Exec: " + commandName);
                try
                {
                    #region
                    if (commandName == this.GetCommandFullName(Connect.CMDNAME_Lib))
                    {
                        Addin.Common.ShowForm(null);
                        handled = true;
                        return;
                    }
                    if (commandName == this.GetCommandFullName(Connect.CMDNAME_GoToWeb))
                    {
                        // Opens URLHead through the shell, so the system's default handler for the
                        // URL opens it.
                        System.Diagnostics.Process.Start(Addin.Common.URLHead);
                        handled = true;
                        return;
                    }
                    if (commandName == this.GetCommandFullName(Connect.CMDNAME_Favorite))
                    {
                        Addin.Common.ShowForm("/AddIn/Favorite.aspx");
                        handled = true;
                        return;
                    }
                    if (commandName == this.GetCommandFullName(Connect.CMDNAME_Mine_Checking) 
                        || commandName == this.GetCommandFullName(Connect.CMDNAME_Mine_Passed)
                        || commandName == this.GetCommandFullName(Connect.CMDNAME_Mine_UnPassed))
                    {
                       // Example: "AltaTor.Connect.UnPassed" becomes "UnPassed", giving
                       // "/AddIn/Mine.aspx?type=UnPassed".
                       string type=  commandName.Replace(Connect.CMDNAMEHEAD, "");
                       Addin.Common.ShowForm("/AddIn/Mine.aspx?type=" + type);
                        handled = true;
                        return;
                    }
                    // Matched with StartsWith, so any command name that begins with the full
                    // PostToAltaTor name lands here.
                    if (commandName.StartsWith(this.GetCommandFullName(Connect.CMDNAME_PostToAltaTor))) {
                        var activeDoc = _applicationObject.ActiveDocument;
                        // Having no active document, or a document whose selection is not a
                        // TextSelection, counts as nothing selected.
                        var txt = activeDoc != null ? activeDoc.Selection as TextSelection : null;
                        if (txt != null && !txt.IsEmpty)
                        {
                            // The page opens only when the selected text is non-empty, with a
                            // random rnd value added to the query. The selected text itself is not
                            // passed in the URL.
                            Addin.Common.ShowForm("/AddIn/AddNewCode.aspx?usedinaddin=add&rnd=" + uoLib.Common.Functions.GetRandomNum(8));
                        }
                        else {
                            MessageBox.Show("未选择任何代码！", "AltaTor 提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        handled = true;
                        return;
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // Errors are swallowed; their details appear in the output pane only in debug
                    // mode.
                    if (Addin.Common.IsDebug)
                    ShowOutputMessage("DEBUG > Error: " + ex.ToString());
                }
                #endregion
            }
        }
        #endregion
        /// <summary>
        /// Looks up "&lt;language&gt;&lt;englishName&gt;" in the AltaTor.Addin.CommandBar resources
        /// for the host's locale. For Chinese the parent culture's name is the prefix, and for
        /// other languages the two-letter code is, so LocaleID 1033 with "GoToWeb" gives the key
        /// "enGoToWeb". A throw, a missing key or an empty string all fall back to englishName.
        /// </summary>
        internal string GetLangStr(string englishName)
        {
            string r = englishName;
            try
            {
                #region 多语言
                ResourceManager rm = new ResourceManager("AltaTor.Addin.CommandBar", Assembly.GetExecutingAssembly());
                // Throws for a LocaleID that CultureInfo does not know, and the catch turns that
                // into the English text.
                CultureInfo myCult = new CultureInfo(_applicationObject.LocaleID);
                string key = string.Empty;
                if (myCult.TwoLetterISOLanguageName == "zh")
                {
                    CultureInfo pCult = myCult.Parent;
                    key = pCult.Name + englishName;
                }
                else {
                    key = myCult.TwoLetterISOLanguageName + englishName;
                }
                r = rm.GetString(key);
                #endregion
            }
            catch
            {
                r = englishName;
            }
            // GetString returns null for a missing key, so this check covers that case as well as
            // an empty value.
            if (string.IsNullOrEmpty(r) ) {
                r = englishName;
            }
            return r;
        }
        private string GetCommandFullName(string cmdName)
        {
            return CMDNAMEHEAD + cmdName;
        }
        /// <summary>
        /// Decides whether the menus need building and, if so, does all the setup on a new thread
        /// so OnConnection returns without waiting for it. UISetup and Startup always build;
        /// AfterStartup builds only when GetExistedAltaTorToolControl finds no control. The outer
        /// catch only covers choosing and starting the thread; exceptions thrown inside starter are
        /// outside it, and only the welcome request has its own catch.
        /// </summary>
        private void InitThings(ext_ConnectMode connectMode, Delegate callback)
        {
            Thread th;
            #region 
            try
            {
                CommandBarControl toolCtrl = GetExistedAltaTorToolControl();
                if (connectMode == ext_ConnectMode.ext_cm_UISetup
                    || connectMode == ext_ConnectMode.ext_cm_Startup
                    || (connectMode == ext_ConnectMode.ext_cm_AfterStartup && toolCtrl == null))
                {
                    #region 
                    ThreadStart starter = delegate()
                    {
                        Stopwatch sw = new Stopwatch();
                        sw.Start();
                        #region 
                        // Order matters: the top popup must exist before its items are added, and
                        // UpdateCommandUI runs last so the host updates the state of the new
                        // commands.
                        CommandBarPopup altaTorControlPopup = (CommandBarPopup)AddAltaTorToolControl();
                        AddCmdMenus(altaTorControlPopup);
                        AddCmdToContextMenu();
                        Commands2 objCmds = (Commands2)_applicationObject.Commands;
                        objCmds.UpdateCommandUI(true);
                        #endregion
                        sw.Stop();
                        if (Addin.Common.IsDebug)
                            ShowOutputMessage("DEBUG > 加载次要菜单耗时: " + sw.ElapsedMilliseconds + "ms");
                        // Reset and then Start reuse the stopwatch to time GetUserInfo alone.
                        sw.Reset();
                        sw.Start();
                        this.GetUserInfo();
                        sw.Stop();
                        if (Addin.Common.IsDebug)
                            ShowOutputMessage("DEBUG > 加载用户信息耗时: " + sw.ElapsedMilliseconds + "ms");
                        #region callback
                        // Runs after the user info step; with OnConnection's callback this logs
                        // the load message and the total time.
                        callback.DynamicInvoke(new object[] { });
                        #endregion
                        #region 
                        // Welcome text is fetched without user data and printed only if non-empty;
                        // any failure is ignored without a message.
                        try
                        {
                            string info = Functions.GetWebRequest(Addin.Common.URLHead + "/Provider.ashx?do=GetWelcomeInfo", null, "GET",Encoding.UTF8);
                            if (!string.IsNullOrEmpty(info)) ShowOutputMessage(info);
                        }
                        catch
                        { 
                        }
                        

                        #endregion
                    };
                    th = new Thread(starter);
                    th.Start();
                    #endregion
                }
            }
            catch (Exception ex)
            {
                ShowOutputMessage("Error: " + ex.ToString());
            }
            #endregion
        }
        /// <summary>
        /// Appends GoToWeb, Favorite, the Mine popup with Passed, UnPassed and Checking, and then
        /// Lib, each placed at the end of its bar at the time of the call. A command that already
        /// exists gets no new button (see AddNamedCommand2).
        /// </summary>
        private void AddCmdMenus(CommandBarPopup altaTorControlPopup) { 
            AddNamedCommand2(altaTorControlPopup.CommandBar, CMDNAME_GoToWeb
                , GetLangStr(CMDNAME_GoToWeb), GetLangStr("GoToWebDescription"), true, 59);
            if (Addin.Common.IsDebug)
                ShowOutputMessage("DEBUG > 添加菜单：代码库网站");
            #region shortcut added to main menu
            AddNamedCommand2(altaTorControlPopup.CommandBar, CMDNAME_Favorite
                , GetLangStr(CMDNAME_Favorite), GetLangStr("FavoriteDescription"), true, 59);
            if (Addin.Common.IsDebug)
                ShowOutputMessage("DEBUG > 添加菜单：我的收藏");
            #endregion
            #region 添加一级菜单： 我的贡献
            // The popup goes after the current last control, and its CommandBar receives the three
            // Mine commands.
            CommandBarPopup MinePopup = (CommandBarPopup)AddCommandBarPopup(altaTorControlPopup.CommandBar, GetLangStr(CMDNAME_Mine), GetLangStr("MineDescription"), altaTorControlPopup.CommandBar.Controls.Count + 1);

            AddNamedCommand2(MinePopup.CommandBar, CMDNAME_Mine_Passed
                , GetLangStr("Mine_Passed"), "", true, 59);
            AddNamedCommand2(MinePopup.CommandBar, CMDNAME_Mine_UnPassed
               , GetLangStr("Mine_UnPassed"), "", true, 59);

            AddNamedCommand2(MinePopup.CommandBar, CMDNAME_Mine_Checking
                , GetLangStr("Mine_Checking"), "", true, 59);
            if (Addin.Common.IsDebug)
                ShowOutputMessage("DEBUG > 添加菜单：我的贡献");
            #endregion
            #region shortcut added to main menu
            
            AddNamedCommand2(altaTorControlPopup.CommandBar, CMDNAME_Lib
                , GetLangStr(CMDNAME_Lib), GetLangStr("AltaTorDescription"), true, 59);
            if (Addin.Common.IsDebug)
                ShowOutputMessage("DEBUG > 添加菜单：代码库");
            #endregion
        }
        #region ToolControl
        /// <summary>
        /// Returns the existing AltaTor popup or creates one; the cast throws if the control found
        /// is not a popup.
        /// </summary>
        private CommandBarPopup GetAltaTorToolControl()
        {
            CommandBarControl c = GetExistedAltaTorToolControl();
            if (c == null)
            {
                c = AddAltaTorToolControl();
            }
            return (CommandBarPopup)c;
        }
        #endregion
        #region helper methods

        /// <summary>
        /// Appends at the end by passing Controls.Count + 1 as the position.
        /// </summary>
        private void AddNamedCommand2(CommandBar cmdBar, string cmdName, string buttonText, string toolTip, bool useMsoButton, int iconIndex)
        {
            AddNamedCommand2(cmdBar, cmdName, buttonText, toolTip, useMsoButton, iconIndex, cmdBar.Controls.Count + 1);
        }
        /// <summary>
        /// A null bar is ignored. The command is registered as supported and enabled, shown as a
        /// text button, with no context GUIDs. When the host throws ArgumentException, nothing is
        /// added to cmdBar on this call.
        /// </summary>
        private void AddNamedCommand2(CommandBar cmdBar, string cmdName, string buttonText, string toolTip, bool useMsoButton, int iconIndex, int position)
        {
            if (cmdBar == null) return;
            Commands2 objCmds = (Commands2)_applicationObject.Commands;
            object[] contextGUIDS = new object[] { };
            EnvDTE.Command cmd = null;
            try
            {
                cmd = objCmds.AddNamedCommand2(
                        _addInInstance
                        , cmdName, buttonText, toolTip, useMsoButton, iconIndex,
                        ref contextGUIDS, (int)vsCommandStatus.vsCommandStatusSupported + (int)vsCommandStatus.vsCommandStatusEnabled,
                        (int)vsCommandStyle.vsCommandStyleText, vsCommandControlType.vsCommandControlTypeButton);
                if (cmd != null)
                    cmd.AddControl(cmdBar, position);
            }
            catch (System.ArgumentException)
            {
                // If we are here, then the exception is probably because a command with that name
                // already exists. If so there is no need to recreate the command and we can 
                // safely ignore the exception.
                #region 已存在
                if (Addin.Common.IsDebug)
                {
                    ShowOutputMessage("DEBUG > 菜单已存在：" + cmdName);
                }
                #endregion
            }
        }
        /// <summary>
        /// Same pattern as AddNamedCommand2 for the fixed Line command, captioned "line" with no
        /// Office icon; ArgumentException is ignored without logging.
        /// </summary>
        private void AddNamedCommandLine(CommandBar cmdBar, int position)
        {
            if (cmdBar == null) return;
            Commands2 objCmds = (Commands2)_applicationObject.Commands;
            object[] contextGUIDS = new object[] { };
            try
            {
                EnvDTE.Command cmdLine = objCmds.AddNamedCommand2(
                        _addInInstance, Connect.CMDNAME_Line, "line", "line", false, 0,
                        ref contextGUIDS, (int)vsCommandStatus.vsCommandStatusSupported + (int)vsCommandStatus.vsCommandStatusEnabled,
                        (int)vsCommandStyle.vsCommandStyleText, vsCommandControlType.vsCommandControlTypeButton);
                if (cmdLine != null && cmdBar != null)
                    cmdLine.AddControl(cmdBar, position);
            }
            // If we are here, then the exception is probably because a command with that name
            // already exists. If so there is no need to recreate the command and we can 
            // safely ignore the exception.
            catch (System.ArgumentException) { }
        }
        /// <summary>
        /// Adds a popup control before the given 1-based position and returns null for a null bar.
        /// The last argument marks it temporary, so the host does not keep it between sessions.
        /// </summary>
        private CommandBarControl AddCommandBarPopup(CommandBar cmdBar, string Caption, string TooltipText, int before)
        {
            if (cmdBar == null) return null;
            CommandBarControl c = cmdBar.Controls.Add(MsoControlType.msoControlPopup, 1, "", before, true);
            c.Caption = Caption;
            c.TooltipText = TooltipText;
            return c;
        }
        /// <summary>
        /// Cached output pane, set on the first ShowOutputMessage call.
        /// </summary>
        private OutputWindowPane pan;
        /// <summary>
        /// Reuses an existing pane named "AltaTor" or adds one. Each message gets a
        /// "&lt;AltaTor&gt; " prefix and a newline, so "Exec: AltaTor.Connect.Lib" is written as
        /// "&lt;AltaTor&gt; Exec: AltaTor.Connect.Lib".
        /// </summary>
        public void ShowOutputMessage(string msg)
        {
            if (pan == null)
            {
                foreach (OutputWindowPane pane in _applicationObject.ToolWindows.OutputWindow.OutputWindowPanes)
                {
                    if (pane.Name == "AltaTor")
                    {
                        pan = pane;
                        break;
                    }
                }
            }
            if (pan == null)
                pan = _applicationObject.ToolWindows.OutputWindow.OutputWindowPanes.Add("AltaTor");

            pan.OutputString("<AltaTor> " + msg + "\n");
        }
        #endregion
    }
}
