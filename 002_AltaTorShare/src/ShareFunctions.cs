/*
 * Reads and writes per-user registry settings, builds a small HTML message page with an optional
 * timed redirect, appends an encrypted EncryptData to a URL, and reports this assembly's version.
 */
using System;
using Microsoft.Win32;
using uoLib.Common;

namespace AltaTor.Share
{
    public class ShareFunctions
    {
        public static object GetCfgRegistry(string registryPath, string name,object defaultValue)
        {
            // A read creates the key under HKEY_CURRENT_USER when it is missing.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(registryPath);
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey(registryPath);
            }
            using (rk)
            {
                // When a value is missing, this returns defaultValue if one was given and null
                // otherwise.
                if (defaultValue != null)
                {
                    return rk.GetValue(name, defaultValue);
                }
                else
                {
                    return rk.GetValue(name);
                }
            }          
        }

        public static void SetCfgRegistry(string registryPath, string name, object value)
        {
            // ReadWriteSubTree opens the key writable. A read-only key would make SetValue throw.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(registryPath, RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey(registryPath, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            using (rk)
            {
                rk.SetValue(name, value);
                rk.Flush();
            }
        }

        public static string GetMessagePageHtml(string title, string msg)
        {
            return GetMessagePageHtml(title, msg, null, 0);
        }
        public static string GetMessagePageHtml(string title, string msg, string toUrl, int timeout)
        {
            string urlStr = string.Empty;
            // A negative timeout is clamped to 0. Without toUrl, no refresh tag is written. For
            // example, toUrl "/a" with timeout 3 gives content="3;url=/a".
            if (timeout < 0) timeout = 0;
            if (!string.IsNullOrEmpty(toUrl))
            {
                urlStr = "<meta http-equiv=\"refresh\" content=\"" + timeout + ";url=" + toUrl + "\" />";
            }
            // Doubled braces are literal CSS braces for string.Format.
            return string.Format(@"<!DOCTYPE html PUBLIC "" -//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">
 <html><head>
 {2}
 <title>{0}</title>
 <style type=""text/css"">
 body{{ font-size:12px; }}
 .att{{color:#884400;border-bottom:1px dotted #cc6600;padding-left:1px;}}
 </style>
 </head>
 <body>
 {1}
 </body>
 </html>", title, msg, urlStr);
        }

        public static string GetUrlWithEncryptData(string url, EncryptData para)
        {
            string kv = para.ToString();
            // Uri throws on a relative URL. An existing query is cut from url and replaced by the
            // result of BuildUrlString.
            Uri uri = new Uri(url);
            if (string.IsNullOrEmpty(uri.Query))
            {                
                url += Functions.BuildUrlString(uri.Query,Const.EncryptKeyName,kv);
            }
            else
            {
                url = url.Replace(uri.Query, "") + Functions.BuildUrlString(uri.Query, Const.EncryptKeyName, kv);
            }
            return url;
        }

        public static Version GetVersion()
        {
            return System.Reflection.Assembly.GetAssembly(typeof(AltaTor.Share.Const)).GetName().Version;
        }
    }
}
