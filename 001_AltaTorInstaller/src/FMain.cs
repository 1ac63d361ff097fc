/*
 * Drives the installer window. On load it enables a check box for each IDE whose per-user settings
 * exist and fills in the target folder from the last install path. Install and uninstall each run
 * on a new thread. That thread disables the inputs, works through the checked IDEs in order,
 * reports progress through lbInfo and bar, and re-enables the inputs after an exception is shown.
 * For each IDE, InstallFor copies the files into its own folder, has SaveAddInFile rewrite the
 * manifest, replaces the folder registered in that IDE's look-in list, and stores the defaults.
 * UnInstallFor undoes this using the AddinFolder value that InstallFor saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AltaTor.Share;
using System.Reflection;

namespace AltaTor_Installer {
    public partial class FMain : Form {
        /// <summary>
        /// Opened by the link label, and written as the UrlHead registry value on every successful
        /// install.
        /// </summary>
        private const string UrlHead = Const.UrlHead;
        private const string RegPath_Config = Const.RegistryPath_AltaTorRoot;
        /// <summary>
        /// These are relative names, so CopyTo resolves them against the current working directory;
        /// a missing file raises FileNotFoundException, which DoInstall reports. The manifest in
        /// this list is the file SaveAddInFile rewrites.
        /// </summary>
        readonly string[] AddinFiles = new string[] { dllFileName, "AltaTor Resources.dll", "AltaTor Share.dll", addInFileName, "uoLib.dll" };
        private const string dllFileName = "AltaTor.Addin.dll";
        /// <summary>
        /// 正在安装中的 AddIn 文件名
        /// </summary>
        private const string addInFileName = "AltaTor For Visual Studio.AddIn";

        IDE vs2005 = new IDE(2005);
        IDE vs2008 = new IDE(2008);
        IDE vs2010 = new IDE(2010);

        /// <summary>
        /// Written as each IDE's CodeHead default; lines are joined with CRLF and the {$Name$}
        /// tokens are stored unchanged here.
        /// </summary>
        const string DefaultCodeHead = "// Author: {$AuthorAlias$}\r\n// Email: {$AuthorEmail$}\r\n// Time: {$Time$}\r\n// Url: {$Url$}\r\n#region AltaTor {$Random$}";
        const string DefaultCodeFoot = "#endregion";
        /// <summary>
        /// 是否已经安装成功
        /// </summary>
        private bool isInstallOk = false;
        private Version currentAddInVersion;

        public FMain() {
            InitializeComponent();
            // Turns off the cross-thread check, so DoInstall and DoUnInstall can set controls
            // directly from their worker threads without Invoke.
            Control.CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// 窗体载入事件
        /// </summary>
        private void FMain_Load(object sender, EventArgs e) {
            currentAddInVersion = GetCurrentAddinVersion();
            // A box is enabled only for an IDE that IsIdeInstalled detects, and it starts checked
            // exactly when it is enabled.
            checkBox2005.Enabled = IsIdeInstalled(vs2005);
            checkBox2008.Enabled = IsIdeInstalled(vs2008);
            checkBox2010.Enabled = IsIdeInstalled(vs2010);

            checkBox2005.Checked = checkBox2005.Enabled;
            checkBox2008.Checked = checkBox2008.Enabled;
            checkBox2010.Checked = checkBox2010.Enabled;

            // Reading through GetCfgRegistry creates the config key if it is missing; the ""
            // default sends a first run to Program Files.
            string lastPath = GetCfgRegistry(RegPath_Config, "InstallPath", "").ToString();
            if (!string.IsNullOrEmpty(lastPath)) {
                tbPath.Text = lastPath;
            }
            else {
                tbPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }

            this.FormClosing += new FormClosingEventHandler(FMain_FormClosing);
        }

        private Version GetCurrentAddinVersion() {
            // The version is taken from the assembly that defines AltaTor.Share.Const, not from
            // the installer's own assembly.
            return Assembly.GetAssembly(typeof(AltaTor.Share.Const)).GetName().Version;
        }


        private void FMain_FormClosing(object sender, FormClosingEventArgs e) {
            // Only a successful install sets isInstallOk before Close, so every other close asks
            // first; any answer but Yes cancels it.
            if (!isInstallOk) {
                DialogResult dr = MessageBox.Show("要退出不安装此插件吗？", "要退出？", MessageBoxButtons.YesNo);
                if (dr != DialogResult.Yes) {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// 检测指定 IDE 是否已经安装
        /// </summary>
        public static bool IsIdeInstalled(IDE ide) {
            // Detection checks for the OnRun value under the IDE's General key in
            // HKEY_CURRENT_USER; a missing key or a missing value both give false.
            string path = ide.RegistryPath_IDE;
            path += @"\General";
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(path)) {
                if (key == null) return false;
                object val = key.GetValue("OnRun");
                if (val == null) return false;
                return true;
            }
        }

        /// <summary>
        /// 从注册表中读取数据（内部方法）
        /// </summary>
        /// <param name="registryPath">路径</param>
        /// <param name="name">名称</param>
        public static object GetCfgRegistry(string registryPath, string name, object defaultValue) {
            // A missing key is created instead of being treated as absent, so even a read leaves
            // the key behind; the default is returned when the value does not exist.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryPath);
            if (key == null)
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registryPath);
            using (key) {
                return key.GetValue(name, defaultValue);
            }
        }

        /// <summary>
        /// 设置注册表中的数据项
        /// </summary>
        /// <param name="registryPath"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public static void SetCfgRegistry(string registryPath, string name, object value) {
            // Opens the key for writing, or creates it if missing; SetValue picks the registry
            // kind from the runtime type, so a string is stored as a string value.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (key == null)
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registryPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            using (key) {
                key.SetValue(name, value);
                key.Flush();
            }
        }

        /// <summary>
        /// 移除注册表中的项
        /// </summary>
        public static void RemoveRegKey(string registryPath, string name) {
            // Deletes a named value, not a subkey; a missing key is skipped, and passing false to
            // DeleteValue ignores a missing value, so repeated removals do not throw.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree)) {
                if (key != null)
                    key.DeleteValue(name, false);
            }
        }

        /// <summary>
        /// 移除注册表路径树
        /// </summary>
        public static void RemoveRegPathTree(string registryPath, string subKey) {
            // Removes the subkey and everything beneath it; a missing parent key is skipped.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree)) {
                if (key != null)
                    key.DeleteSubKeyTree(subKey);
            }
        }

        /// <summary>
        /// [关闭] 按钮
        /// </summary>
        private void buClose_Click(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// [浏览] 按钮
        /// </summary>
        private void buGetPath_Click(object sender, EventArgs e) {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.RootFolder = Environment.SpecialFolder.MyComputer;
            dialog.ShowNewFolderButton = true;
            dialog.SelectedPath = tbPath.Text;
            dialog.Description = "插件将会安装到下面您选择的位置";
            DialogResult dr = dialog.ShowDialog();
            if (dr == DialogResult.OK) {
                tbPath.Text = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// [卸载] 按钮
        /// </summary>
        private void buUnInstall_Click(object sender, EventArgs e) {
            ThreadStart starter = new ThreadStart(DoUnInstall);
            Thread thread = new Thread(starter);
            thread.Start();
        }

        /// <summary>
        /// 执行卸载操作
        /// </summary>
        void DoUnInstall() {
            // The inputs are disabled first so no second install or uninstall can start while this
            // one is running.
            panel1.Enabled = false;
            buInstall.Enabled = false;
            buClose.Enabled = false;
            buUnInstall.Enabled = false;
            try {
                if (checkBox2005.Checked)
                    UnInstallFor(vs2005);
                if (checkBox2008.Checked)
                    UnInstallFor(vs2008);
                if (checkBox2010.Checked)
                    UnInstallFor(vs2010);
                lbInfo.Text = "卸载完成";
                bar.Value = 100;
                MessageBox.Show("卸载完成，重新启动 Visual Studio 即可");
                // Close still passes through FMain_FormClosing, which asks for confirmation here
                // because isInstallOk stays false.
                this.Close();
            }
            catch (UnauthorizedAccessException ex) {
                MessageBox.Show("权限不足：\n" + ex.Message);
            }
            catch (FileNotFoundException ex) {
                MessageBox.Show("找不到文件，请重新下载安装程序。错误信息：\n" + ex.Message);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
            panel1.Enabled = true;
            buClose.Enabled = true;
            buInstall.Enabled = true;
            buUnInstall.Enabled = true;
        }

        #region 安装

        void UnInstallFor(IDE ide) {
            // The folder deleted, recursively, is the one InstallFor recorded, not the path
            // currently shown in tbPath.
            string addinFolder = GetCfgRegistry(ide.RegistryPath_ConfigForCurrentIDE, "AddinFolder", "").ToString();
            if (!string.IsNullOrEmpty(addinFolder)) {
                DirectoryInfo folder = new DirectoryInfo(addinFolder);
                if (folder.Exists)
                    folder.Delete(true);
            }
            // The look-in list holds each add-in folder as a value named by its path (see
            // InstallFor), so it is removed by that path before the IDE's subtree under the config
            // path is dropped.
            RemoveRegKey(ide.RegistryPath_LookInFolders, addinFolder);
            RemoveRegPathTree(RegPath_Config, ide.FullName);
        }

        private void buInstall_Click(object sender, EventArgs e) {
            if (string.IsNullOrEmpty(tbPath.Text.Trim())) {
                MessageBox.Show("请选择安装路径！");
                return;
            }
            // Runs on the UI thread before the worker starts; a path of only whitespace counts as
            // empty.
            if (!checkBox2005.Checked && !checkBox2008.Checked && !checkBox2010.Checked) {
                MessageBox.Show("请选择一个要安装插件的IDE环境！");
                return;
            }
            ThreadStart starter = new ThreadStart(DoInstall);
            Thread thread = new Thread(starter);
            thread.Start();
        }

        /// <summary>
        /// 执行安装
        /// </summary>
        void DoInstall() {
            panel1.Enabled = false;
            buInstall.Enabled = false;
            buClose.Enabled = false;
            buUnInstall.Enabled = false;
            try {
                // Steps are numbered 1 to 3 of 4 by IDE position, whichever subset is checked; the
                // fourth share covers the shared registry writes below.
                if (checkBox2005.Checked)
                    InstallFor(vs2005, 4, 1);
                if (checkBox2008.Checked)
                    InstallFor(vs2008, 4, 2);
                if (checkBox2010.Checked)
                    InstallFor(vs2010, 4, 3);

                // With a Maximum of 100 this sets 90, then 100 once the install path and URL are
                // saved.
                bar.Value = Convert.ToInt32(bar.Maximum * 0.9);
                // Written only after every checked IDE has finished, so a failed run leaves the
                // previous InstallPath for the next FMain_Load.
                SetCfgRegistry(RegPath_Config, "InstallPath", tbPath.Text);
                SetCfgRegistry(RegPath_Config, "UrlHead", UrlHead);
                bar.Value = bar.Maximum;

                lbInfo.Text = "安装完成";
                // Set before Close so FMain_FormClosing closes the window without asking.
                isInstallOk = true;
                MessageBox.Show("安装完成，重新启动 Visual Studio 即可加载插件", "恭喜");
                this.Close();
            }
            catch (UnauthorizedAccessException ex) {
                MessageBox.Show("权限不足：\n" + ex.Message + "\n\n提示：Vista或Windows7用户，请以管理员身份打开安装程序。");
            }
            catch (FileNotFoundException ex) {
                MessageBox.Show("找不到文件，请重新下载安装程序。错误信息：\n" + ex.Message);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
            panel1.Enabled = true;
            buClose.Enabled = true;
            buInstall.Enabled = true;
            buUnInstall.Enabled = true;
        }

        /// <summary>
        /// 为指定的 IDE 安装插件
        /// </summary>
        void InstallFor(IDE ide, int totalStep, int currentStep) {
            string str_step = string.Format("({0}/{1})", currentStep, totalStep);
            lbInfo.Text = str_step + "准备安装目录...";
            // The integer division runs before the multiplication by a double. With Maximum 100
            // and step 2 of 4: 100*2/4 = 50, so the phases set 10, 20, 30, 35, 40 and then 50.
            // Step 3 gives 75, so 15, 30, 45, 52 (52.5 rounds to even), 60 and 75.
            bar.Value = Convert.ToInt32(bar.Maximum * currentStep / totalStep * 0.2);
            // Each IDE gets its own subfolder of the chosen path, so manifests for different
            // versions do not overwrite one another.
            DirectoryInfo diAddinFolder = new DirectoryInfo(Path.Combine(tbPath.Text, ide.ProgramFolderPath));
            if (!diAddinFolder.Exists)
                diAddinFolder.Create();
            bar.Value = Convert.ToInt32(bar.Maximum * currentStep / totalStep * 0.4);
            FileInfo fi;
            foreach (string fileName in AddinFiles) {
                fi = new FileInfo(fileName);
                // Overwrites existing copies, so installing over an earlier install works.
                fi.CopyTo(Path.Combine(diAddinFolder.FullName, fi.Name), true);
                lbInfo.Text = str_step + "复制文件：" + fi.Name;
            }
            bar.Value = Convert.ToInt32(bar.Maximum * currentStep / totalStep * 0.6);
            lbInfo.Text = str_step + "设置配置文件...";
            // Must come after the copy, because it loads the manifest that was just copied into
            // this folder.
            SaveAddInFile(diAddinFolder, ide);

            lbInfo.Text = str_step + "移除原有注册的环境变量路径...";
            bar.Value = Convert.ToInt32(bar.Maximum * currentStep / totalStep * 0.7);
            // Must be read before AddinFolder is overwritten below, since that value is the only
            // record of the folder registered before; otherwise the old look-in entry would stay.
            string oldAddInFolder = GetCfgRegistry(ide.RegistryPath_ConfigForCurrentIDE, "AddinFolder", "").ToString();
            if (!string.IsNullOrEmpty(oldAddInFolder))
                RemoveRegKey(ide.RegistryPath_LookInFolders, oldAddInFolder);

            lbInfo.Text = str_step + "设置环境变量路径...";
            bar.Value = Convert.ToInt32(bar.Maximum * currentStep / totalStep * 0.8);
            // The folder path is the value name and the data is empty; UnInstallFor and the next
            // InstallFor remove the entry by that same name.
            SetCfgRegistry(ide.RegistryPath_LookInFolders, diAddinFolder.FullName, string.Empty);


            lbInfo.Text = str_step + "设置默认配置...";
            bar.Value = Convert.ToInt32(bar.Maximum * currentStep / totalStep);
            string str_key = ide.RegistryPath_ConfigForCurrentIDE;
            SetCfgRegistry(str_key, "CodeHead", DefaultCodeHead);
            SetCfgRegistry(str_key, "CodeFoot", DefaultCodeFoot);
            SetCfgRegistry(str_key, "AddinFolder", diAddinFolder.FullName);
            SetCfgRegistry(str_key, "Version", currentAddInVersion.ToString());

            lbInfo.Text = str_step + "为 " + ide.FullName + " 安装插件完成";
        }

        /// <summary>
        /// 保存 AddIn 文件，并创建为对应的 IDE 版本
        /// </summary>
        /// <param name="di"></param>
        void SaveAddInFile(DirectoryInfo di, IDE ide) {
            // The absolute path of the copied dll, which is written into every Assembly element
            // below.
            FileInfo fiDll = new FileInfo(Path.Combine(di.FullName, dllFileName));
            FileInfo fiOldAddIn = new FileInfo(Path.Combine(di.FullName, FMain.addInFileName));

            XmlDocument xdoc = new XmlDocument();
            // With a null resolver, Load does not fetch any external DTD or entity.
            xdoc.XmlResolver = null;
            xdoc.Load(fiOldAddIn.FullName);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xdoc.NameTable);
            // The prefix is only a local alias, but it must be bound to the namespace the
            // manifest's elements use, or none of the XPath queries below match.
            nsmgr.AddNamespace("AltaTor", "http://schemas.microsoft.com/AutomationExtensibility");
            XmlNode node;
            node = xdoc.SelectSingleNode("//AltaTor:Extensibility//AltaTor:Addin//AltaTor:Assembly", nsmgr);
            // FirstChild is the element's text node; if the element is missing, SelectSingleNode
            // returns null, and DoInstall reports the resulting exception.
            node.FirstChild.Value = fiDll.FullName;
            node = xdoc.SelectSingleNode("//AltaTor:Extensibility//AltaTor:HostApplication//AltaTor:Version", nsmgr);
            node.FirstChild.Value = ide.Version;
            XmlNodeList list = xdoc.SelectNodes("//AltaTor:Extensibility//AltaTor:ToolsOptionsPage//AltaTor:Category//AltaTor:SubCategory//AltaTor:Assembly", nsmgr);
            foreach (XmlNode item in list) {
                item.FirstChild.Value = fiDll.FullName;
            }
            // Saved under the IDE-specific name before the copied generic manifest is deleted; the
            // next IDE's pass copies a fresh one into its own folder.
            xdoc.Save(Path.Combine(di.FullName, ide.AddInFileName));
            fiOldAddIn.Delete();
        }
        #endregion

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // Opens the address with the shell's default handler.
            System.Diagnostics.Process.Start(UrlHead);
        }
    }
}
