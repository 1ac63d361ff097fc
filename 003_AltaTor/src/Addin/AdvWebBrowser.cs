/*
 * Hosts a WebBrowser control that handles F5 itself, shows page message boxes as WinForms message
 * boxes, and raises a managed NavigateError event. The browser site is replaced by
 * ExtendedWebBrowserSite, and the hosted browser calls that site's IDocHostShowUI methods when a
 * page wants a dialog. When the event sink is created, a helper object is connected to the ActiveX
 * instance's DWebBrowserEvents2 connection point. Each navigation error the helper receives
 * becomes a WebBrowserNavigateErrorEventArgs passed to subscribers, and the Cancel value they
 * leave is written back to the browser. DetachSink disconnects that link before the base sink is
 * torn down.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Net;
namespace AltaTor.Addin
{
    public class AdvWebBrowser : WebBrowser
    {
        /// <summary>
        /// Keys are compared by key code only, so modifiers do not matter; for example, Ctrl+F5
        /// also matches.
        /// </summary>
        private Keys[] unavailableKeys = { Keys.F5 };

        /// <summary>
        /// A listed key is flagged as an input key and the base handler is skipped, so the
        /// PreviewKeyDown event is not raised for it. Every other key takes the normal path.
        /// </summary>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            if (CheckKeyIsOk(e.KeyData, unavailableKeys))
            {
                e.IsInputKey = true;
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }
        /// <summary>
        /// Strips modifier bits with Keys.KeyCode before comparing: Keys.Control | Keys.F5 masks to
        /// Keys.F5 and returns true. An empty array always gives false.
        /// </summary>
        private static bool CheckKeyIsOk(Keys k, Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                if ((k & Keys.KeyCode) == key)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Browser site that answers IDocHostShowUI calls, so page dialogs are shown by this class
        /// rather than by the browser's own UI.
        /// </summary>
        class ExtendedWebBrowserSite : WebBrowserSite, UnsafeNativeMethods.IDocHostShowUI
        {
            public ExtendedWebBrowserSite(WebBrowser host)
                : base(host)
            {
            }
            #region IDocHostShowUI Members

            /// <summary>
            /// The page's caption, style flags and help data are ignored. Every message is shown
            /// with an OK button, an information icon and the fixed caption "AltaTor", and plResult
            /// is set to 0.
            /// </summary>
            void UnsafeNativeMethods.IDocHostShowUI.ShowMessage(ref UnsafeNativeMethods._RemotableHandle hwnd, string lpstrText, string lpstrCaption, uint dwType, string lpstrHelpFile, uint dwHelpContext, out int plResult)
            {
                MessageBox.Show(lpstrText, "AltaTor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                plResult = 0;
            }


            /// <summary>
            /// Left empty, so help requests from the page produce no UI.
            /// </summary>
            void UnsafeNativeMethods.IDocHostShowUI.ShowHelp(ref UnsafeNativeMethods._RemotableHandle hwnd, string pszHelpFile, uint uCommand, uint dwData, UnsafeNativeMethods.tagPOINT ptMouse, object pDispatchObjectHit)
            {

            }
            #endregion
        }
        /// <summary>
        /// Makes the hosted browser use ExtendedWebBrowserSite as its site.
        /// </summary>
        protected override WebBrowserSiteBase CreateWebBrowserSiteBase()
        {
            return new ExtendedWebBrowserSite(this);
        }
        /// <summary>
        /// Keeps the connection point link so DetachSink can disconnect it; it is null while no
        /// sink is attached.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        private AdvWebBrowserEventHelper helper;
        /// <summary>
        /// The base sink is set up first, then the helper is attached to the ActiveX instance as a
        /// DWebBrowserEvents2 listener.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        protected override void CreateSink()
        {
            base.CreateSink();                // always call the base class...
            helper = new AdvWebBrowserEventHelper(this);
            cookie = new AxHost.ConnectionPointCookie(
               ActiveXInstance, helper, typeof(DWebBrowserEvents2));
        }
        /// <summary>
        /// Disconnects the event helper before the base detaches, and clears the cookie so a second
        /// call skips Disconnect.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        protected override void DetachSink()
        {
            if (cookie != null)
            {
                cookie.Disconnect();
                cookie = null;
            }
            base.DetachSink();
        }
        /// <summary>
        /// Receives the COM event calls on behalf of the parent browser.
        /// </summary>
        private class AdvWebBrowserEventHelper : StandardOleMarshalObject, DWebBrowserEvents2
        {
            AdvWebBrowser parent;
            public AdvWebBrowserEventHelper(AdvWebBrowser parent)
            {
                this.parent = parent;
            }
            /// <summary>
            /// Unboxes the COM values: url and frame as strings, and statusCode as an integer cast
            /// to HttpStatusCode, so 404 becomes HttpStatusCode.NotFound. After subscribers run,
            /// their Cancel value is copied back into the ref parameter, which is how a handler's
            /// choice reaches the browser.
            /// </summary>
            public void NavigateError(object pDisp, ref object url, ref object frame, ref object statusCode, ref bool cancel)
            {
                var e = new WebBrowserNavigateErrorEventArgs(
                              (string)url, (string)frame, (HttpStatusCode)statusCode, cancel);
                this.parent.OnNavigateError(e);
                cancel = e.Cancel;
            }
        }
        public delegate void WebBrowserNavigateErrorEventHandler(object sender,WebBrowserNavigateErrorEventArgs e);
        public event WebBrowserNavigateErrorEventHandler NavigateError;
        /// <summary>
        /// Raises NavigateError only when at least one handler is subscribed.
        /// </summary>
        protected virtual void OnNavigateError(WebBrowserNavigateErrorEventArgs e)
        {
            if (NavigateError != null)
                NavigateError(this, e);
        }
    }
    /// <summary>
    /// Dispatch interface for the browser's event source. Only NavigateError is declared, and
    /// incoming calls are matched to it by its DispId.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FHidden),
    Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DWebBrowserEvents2
    {
        [DispId(271)]
        void NavigateError([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object URL, [In] ref object frame, [In] ref object statusCode, [In, Out] ref bool cancel);
    }
    /// <summary>
    /// Event data whose properties are all settable; Cancel is read back after the handlers run.
    /// </summary>
    public class WebBrowserNavigateErrorEventArgs : EventArgs
    {
        private string urlValue;
        private string frameValue;
        private HttpStatusCode statusCodeValue;
        private bool cancelValue;

        public WebBrowserNavigateErrorEventArgs(
            string url, string frame, HttpStatusCode statusCode, bool cancel)
        {
            urlValue = url;
            frameValue = frame;
            statusCodeValue = statusCode;
            cancelValue = cancel;
        }

        public string Url
        {
            get
            {
                return urlValue;
            }
            set
            {
                urlValue = value;
            }
        }

        public string Frame
        {
            get
            {
                return frameValue;
            }
            set
            {
                frameValue = value;
            }
        }

        public HttpStatusCode StatusCode
        {
            get
            {
                return statusCodeValue;
            }
            set
            {
                statusCodeValue = value;
            }
        }

        public bool Cancel
        {
            get
            {
                return cancelValue;
            }
            set
            {
                cancelValue = value;
            }
        }
    }  
}
