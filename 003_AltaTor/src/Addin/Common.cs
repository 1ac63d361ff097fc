/*
 * Gathers shared add-in settings and helpers: registry-backed values (server URL head, debug flag,
 * user details), the add-in version, and the host IDE year chosen from the host's registry root.
 * It also keeps a single reused BackgroundForm that opens pages of the site. URLs are made
 * absolute against URLHead before being shown, and user credentials read from the per-IDE registry
 * path are handed to ShareFunctions to build request URLs. Snippet text gets a header and footer
 * whose placeholder tokens are filled from the registry and from the arguments of the current
 * call.
 */
using System;
using System.Text;
using AltaTor.Share;
using System.Windows.Forms;
using EnvDTE80;
using uoLib.Common;
namespace AltaTor.Addin
{
    class Common
    {
        #region key sets
        public const string FormTitle = "AltaTor - {0}";
        public static string URLHead
        {
            get
            {
                // Each read goes to the registry; if the value is empty, a default is written back
                // so later reads find it.
                string r = ShareFunctions.GetCfgRegistry(Const.RegistryPath_AltaTorRoot, "UrlHead", "").ToString();
                if (string.IsNullOrEmpty(r))
                {
                    r = "http://selvivex.com/Works/AltaTor";
                    ShareFunctions.SetCfgRegistry(Const.RegistryPath_AltaTorRoot, "UrlHead", r);
                }
                return r;
            }
        }
        public static bool IsDebug
        {
            get
            {
                string u = ShareFunctions.GetCfgRegistry(Const.RegistryPath_AltaTorRoot, "IsDebug", "0").ToString();
                // Only the exact string "1" turns debug output on; a missing value defaults to
                // "0".
                return u == "1";
            }
        }
        public static string AddinVersion
        {
            get
            {
                // Four-part version string of the assembly that holds Const.
                return System.Reflection.Assembly.GetAssembly(typeof(Const)).GetName().Version.ToString();
            }
        }
        public static IDE IDE
        {
            get
            {
                #region
                // When no add-in instance has been constructed, 2008 is assumed.
                if (AltaTor.Connect.Instance == null)
                {
                    return new IDE(2008);
                }
                else
                {
                    DTE2 d = AltaTor.Connect.Instance._applicationObject;
                    // Picks the year from the suffix of the host's registry root: "8.0" gives
                    // 2005, "9.0" gives 2008 and "10.0" gives 2010. Any other suffix shows a
                    // message box and throws, so every caller of IDE fails on such a host.
                    if (d.RegistryRoot.EndsWith("8.0"))
                    {
                        return new IDE(2005);
                    }
                    else if (d.RegistryRoot.EndsWith("9.0"))
                    {
                        return new IDE(2008);
                    }
                    else if (d.RegistryRoot.EndsWith("10.0"))
                    {
                        return new IDE(2010);
                    }
                    else
                    {
                        MessageBox.Show("无法获取插件的注册表配置路径");
                        throw new Exception("无法获取插件的注册表配置路径");
                    }
                }
                #endregion
            }
        } 
        #endregion
        
        public static void ShowForm(string url)
        {
            if (string.IsNullOrEmpty(url)) url = "/AddIn/Default.aspx";
            if (!url.ToLower().StartsWith("http://") && !url.ToLower().StartsWith("https://"))
            {
                url = URLHead + url;
            }
            if (f == null)
            {
                f = new BackgroundForm();
                f.ChildForm.AddInInstance = Connect.Instance._addInInstance;
                f.FormClosed += new FormClosedEventHandler(f_FormClosed);
                f.Disposed += new EventHandler(f_Disposed);
            }
            f.ShowAndGotoURL(url);
        }

        /// <summary>
        /// Clearing the field lets the next ShowForm build a new form.
        /// </summary>
        static void f_Disposed(object sender, EventArgs e)
        {
            f = null;
        }

        /// <summary>
        /// Closing disposes the form, which fires Disposed and clears f.
        /// </summary>
        static void f_FormClosed(object sender, FormClosedEventArgs e)
        {
            f.Dispose();
        }
        private static BackgroundForm f = null;
        /// <summary>
        /// Email and password come from the current IDE's registry path, trimmed, and are empty if
        /// absent. Reading Common.IDE may throw on an unlisted host.
        /// </summary>
        public static string GetUrlWithEncryptData(string url)
        {
            EncryptData data = new EncryptData();
            data.Email = ShareFunctions.GetCfgRegistry(Common.IDE.RegistryPath_ConfigForCurrentIDE,
                "UserEmail", "").ToString().Trim();
            data.Psw = ShareFunctions.GetCfgRegistry(Common.IDE.RegistryPath_ConfigForCurrentIDE,
                "UserPsw", "").ToString().Trim();
            data.AddinVersion = Common.AddinVersion;
            data.IDE = Common.IDE;
            return ShareFunctions.GetUrlWithEncryptData(url, data);
        }
        /// <summary>
        /// The result is head, a line break, code, a line break, then foot followed by a line
        /// break. Tokens are replaced in head and foot only, never in code.
        /// </summary>
        public static string GetCodeToBeImported(string subject,string url, string code,string head, string foot)
        {
            StringBuilder b = new StringBuilder(code);
            b.Insert(0, Environment.NewLine);
            b.Insert(0, ReplaceTokens(head, url, subject));
            b.AppendLine();
            b.AppendLine(ReplaceTokens(foot, url, subject));
            return b.ToString();
        }
        /// <summary>
        /// Reads alias and email from the registry on every call, falling back to
        /// "&lt;Unknown&gt;". Each token is replaced wherever it occurs, and {$Time$} uses
        /// DateTime.Now in the current culture's default format.
        /// </summary>
        private static string ReplaceTokens(string codeTxt, string url, string subject)
        {
            string alias = ShareFunctions.GetCfgRegistry(Addin.Common.IDE.RegistryPath_ConfigForCurrentIDE,
                "UserAlias", "<Unknown>").ToString();
            string email = ShareFunctions.GetCfgRegistry(Addin.Common.IDE.RegistryPath_ConfigForCurrentIDE,
                "UserEmail", "<Unknown>").ToString();
            codeTxt = codeTxt.Replace("{$Time$}", DateTime.Now.ToString());
            codeTxt = codeTxt.Replace("{$AuthorAlias$}", alias);
            codeTxt = codeTxt.Replace("{$AuthorEmail$}", email);
            codeTxt = codeTxt.Replace("{$Url$}", url);
            codeTxt = codeTxt.Replace("{$Random$}", Functions.GetRandomNum(5));
            codeTxt = codeTxt.Replace("{$CodeSubject$}", subject);

            return codeTxt;
        }
    }
}
