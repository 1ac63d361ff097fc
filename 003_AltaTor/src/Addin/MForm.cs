/*
 * A fixed 908x568 borderless window that shows the add-in's web pages in an embedded browser
 * inside the IDE, with an owner BackgroundForm that follows its opacity, visibility and window
 * state. Callers open a page through ShowAndGotoURL. The browser stays hidden behind a loading
 * label until a document completes. Navigating treats about: pseudo-URLs from the pages as
 * commands: close the window, store synced credentials in the registry, or finish a login.
 * DocumentCompleted links known pages to the editor, either copying the current selection into a
 * share form or inserting code when an import button is clicked. Closing saves the opacity setting
 * and disposes both the browser and the owner.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using Process = System.Diagnostics.Process;
using System.ComponentModel;
using System.Drawing;
using System.Timers;
using System.Net;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using EnvDTE;
using AltaTor.Share;
using AltaTor.Res;

namespace AltaTor.Addin
{
    public partial class MForm : Form
    {
        #region 成员
	        private bool IsFirstShown = true;
	        /// <summary>
	        /// MForm_Load reads this into the version label, so it must be set before the form is
	        /// first shown.
	        /// </summary>
	        public string LatestVersion { get; set; }
	        public AddIn AddInInstance { get; set; }
	        public WebBrowser Browser { get { return this.webBrowser1; } }
        #endregion

        #region 构造方法
	        public MForm()
	        {
		        this.InitializeComponent();
		        this.SuspendLayout();
		        this.FormClosing += new FormClosingEventHandler(MForm_FormClosing);
		        this.SizeChanged += new EventHandler(MForm_SizeChanged);
		        this.VisibleChanged += new EventHandler(MForm_VisibleChanged);
		        webBrowser1.Visible = false;
		        webBrowser1.Navigating += new WebBrowserNavigatingEventHandler(webBrowser1_Navigating);
		        webBrowser1.Navigated += new WebBrowserNavigatedEventHandler(webBrowser1_Navigated);
		        webBrowser1.NavigateError += new AdvWebBrowser.WebBrowserNavigateErrorEventHandler(webBrowser1_NavigateError);
		        webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
		        webBrowser1.NewWindow += new CancelEventHandler(webBrowser1_NewWindow);
		        // Pins the buttons to the top-right corner 3 pixels in from the edge. With Width
		        // 908 and widths 38 and 28, the close button lands at x=867 and the minimize
		        // button at x=839.
		        this.controlBu_Close.Location = new Point(this.Width - this.controlBu_Close.Width - 3, 3);
		        this.controlBu_Close.Img = Res.Default.ControlBu_Close;
		        this.controlBu_Close.ImgHover = Res.Default.ControlBu_CloseHover;
		        this.controlBu_Close.Click += new EventHandler(controlBu_Close_Click);
		        this.controlBu_Min.Location = new Point(this.Width - this.controlBu_Close.Width - this.controlBu_Min.Width - 3, 3);
		        this.controlBu_Min.Img = Res.Default.ControlBu_Min;
		        this.controlBu_Min.ImgHover = Res.Default.ControlBu_MinHover;
		        this.controlBu_Min.Click += new EventHandler(controlBu_Min_Click);
		        this.trackBarAlpha.ValueChanged += new EventHandler(trackBarAlpha_ValueChanged);
		        this.ShowInTaskbar = false;// 不显示
		        // Pixels painted in the form's own back color become see-through, so only the
		        // controls and the browser stay visible.
		        this.TransparencyKey = this.BackColor;
		        this.Icon = Res.Default.ICO;
		        this.ResumeLayout();
	        }
        #endregion

        #region 事件处理
	        public void ShowAndGotoURL(string url)
	        {
		        this.Show();
		        this.Activate();
		        this.Focus();
		        // Each request carries a custom AddinVersion header line ending in a newline,
		        // which is the separator the headers argument of Navigate expects.
		        string headers = "AddinVersion:" + Common.AddinVersion + System.Environment.NewLine;
		        this.webBrowser1.Navigate(url,null,null,headers);
	        }
	        void MForm_Load(object sender, EventArgs e)
	        {
		        this.lbVersion.Text = string.Format("本地版本：{0}  最新版本：{1}", Common.AddinVersion, LatestVersion);
        		
		        // The browser stays hidden behind the loading label until a document, message
		        // pages included, completes.
		        this.ShowLoading(true);
	        }
			
	        void trackBarAlpha_ValueChanged(object sender, EventArgs e)
	        {
		        // The slider's range is 25..255, so opacity can fall to about 0.098 but never
		        // reach zero, which would leave the window invisible.
		        this.SetOpacity(this.trackBarAlpha.Value);
	        }
	        private void SetOpacity(int value)
	        {
		        // Maps the 0..255 slider scale to the form's 0.0..1.0 opacity, so a value of 128
		        // gives about 0.502. The same raw value goes to the owner. Owner must already be
		        // set to a BackgroundForm: a null owner throws on the call, and any other type
		        // throws on the cast.
		        this.Opacity = value / 255.0;
		        var owner = (BackgroundForm)this.Owner;
		        owner.ReSetOpacity(value);
	        }
	        void webBrowser1_NavigateError(object sender, WebBrowserNavigateErrorEventArgs e)
	        {
		        // A 404 swaps in a local "not open yet" message page. A status whose string form
		        // equals the numeric literal shows a network message box and closes the window.
		        // Any other error shows a generic "unavailable" page. Both pages get the default
		        // add-in URL and the value 3.
		        if (e.StatusCode != HttpStatusCode.OK)
		        {
			        if (e.StatusCode == HttpStatusCode.NotFound)
			        {
				        this.webBrowser1.DocumentText = ShareFunctions.GetMessagePageHtml("抱歉", "此功能尚未正式开放...", 
					        Common.URLHead+"/AddIn/Default.aspx", 3);
			        }
			        else if (e.StatusCode.ToString() == "-2146697211")
			        {
				        MessageBox.Show("无法连接到网络，请检查您的网络设置。","服务不可用");
				        this.Close();
			        }
				        else
					        this.webBrowser1.DocumentText = ShareFunctions.GetMessagePageHtml("抱歉", "此服务不可用...", 
						        Common.URLHead+"/AddIn/Default.aspx", 3);
		        }				
	        }
	        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
	        {
		        var doc = this.webBrowser1.Document;
		        if (doc != null)
		        {
			        // Blank documents, including the message pages, keep the titles, but are shown
			        // like any other page.
			        if (doc.Url.AbsoluteUri != "about:blank")
			        {
				        // Common.FormTitle is a format string that takes the page title. The
				        // owner's caption changes here, while the form's own caption stays fixed.
				        this.Owner.Text = string.Format(Common.FormTitle, doc.Title);
				        this.FormTitle.Text = "代码库 - " + doc.Title;
			        }
            		
			        // The page's UsedInAddin_GetBuImportCodeID script names its import button, and
			        // a click handler is attached to it. If the script returns null or no element
			        // has that ID, nothing is wired.
			        if (e.Url.AbsoluteUri.ToLower().Contains("codeinfo.aspx"))
			        {// 代码信息页面
                
				        var importCodeBuID = doc.InvokeScript("UsedInAddin_GetBuImportCodeID");
				        if (importCodeBuID != null)
				        {
					        var buImportCode = doc.GetElementById(importCodeBuID.ToString());
					        if (buImportCode != null)
					        {
						        buImportCode.Click += new HtmlElementEventHandler(buImportCode_Click);
					        }
				        }
			        }
			        else if (e.Url.AbsoluteUri.ToLower().Contains("addnewcode.aspx?usedinaddin=add"))
			        {// 分享新代码
				        // The share page's code box, named by UsedInAddin_GetCodeContextDomID, is
				        // filled with the editor's selected text. It is left untouched when no
				        // document is active, the selection is not text, or nothing is selected.
				        var activeDoc = Connect.Instance._applicationObject.ActiveDocument;
				        var sel = activeDoc != null ? activeDoc.Selection as TextSelection : null;
				        if (sel != null && !sel.IsEmpty)
				        {
					        var domID = doc.InvokeScript("UsedInAddin_GetCodeContextDomID");
					        if (domID != null)
					        {
						        var ele = doc.GetElementById(domID.ToString());
						        if (ele != null)
						        {
							        ele.InnerText = sel.Text;
						        }
					        }
				        }
			        }
			        // Only a non-null document ends the loading state. If Document is null, the
			        // loading label stays up and the browser stays hidden.
			        ShowLoading(false);
		        }
        		
		        // Runs once. The designer hides these controls until the first page, or
		        // message page, has loaded.
		        if (IsFirstShown)
		        {
			        this.FormTitle.Visible = true;
			        this.lbCopyright.Visible = true;
			        this.lbVersion.Visible = true;
			        this.trackBarAlpha.Visible = true;
			        this.IsFirstShown = false;
		        }
	        }
	        private void webBrowser1_Navigating(object sender,WebBrowserNavigatingEventArgs e)
	        {
		        // Blank pages must pass through, because setting DocumentText, as the message
		        // pages do, navigates to about:blank. They are let through before the debug log,
		        // so they are never logged.
		        if (e.Url.AbsoluteUri.ToLower() == "about:blank")
		        {
			        return;
		        }
		        if (Common.IsDebug && Connect.Instance != null)
		        {
			        Connect.Instance.ShowOutputMessage("DEBUG > Navigating: " + e.Url.AbsoluteUri);
		        }
        		
		        string query = e.Url.Query;
		        // Query prefix for config sync. It is matched after the leading "?", and
		        // everything that follows is handed to EncryptData.Parse.
		        const string kill = Const.EncryptKeyName + "=";
        
		        if (e.Url.AbsoluteUri.ToLower() == "about:close")
		        {// 关闭插件窗口
			        Connect.Instance.ShowOutputMessage("关闭插件窗口");
			        e.Cancel = true;
			        this.Close();
			        return;
		        }
		        else if (e.Url.AbsoluteUri.ToLower().StartsWith("about:config"))
		        {// 配置同步
			        e.Cancel = true;
			        // A config URL without the expected prefix, or one that EncryptData.Parse
			        // rejects with null, is still cancelled but otherwise ignored. On success, the
			        // email and password go to the IDE's config registry key, a message goes to
			        // the output pane, and the browser returns to the default page. Only a
			        // password change also shows a message box.
			        if (!string.IsNullOrEmpty(query) && query.StartsWith("?" + kill))
			        {
				        query = query.Remove(0, ("?" + kill).Length);
				        var encryptData = EncryptData.Parse(query);
				        if (encryptData != null)
				        {
					        ShareFunctions.SetCfgRegistry(Common.IDE.RegistryPath_ConfigForCurrentIDE, "UserEmail", encryptData.Email);
					        ShareFunctions.SetCfgRegistry(Common.IDE.RegistryPath_ConfigForCurrentIDE, "UserPsw", encryptData.Psw);
					        string msg;
					        switch (encryptData.Action)
					        {
						        case EncryptData.Action_RegUser:
							        msg = "注册成功：" + encryptData.Email;
							        break;
						        case EncryptData.Action_ChangePassword:
							        msg = "修改密码成功";
							        break;
						        default:
							        msg = encryptData.Action + "执行成功";
							        break;
					        }
					        Connect.Instance.ShowOutputMessage(msg);
					        this.webBrowser1.Navigate(Common.URLHead+"/AddIn/Default.aspx");
					        if (encryptData.Action == EncryptData.Action_ChangePassword)
					        {
						        System.Windows.Forms.MessageBox.Show(msg);    
					        }
				        }
			        }	
		        }
		        else if (e.Url.AbsoluteUri.ToLower().StartsWith("about:login"))
		        {// 登录成功，跳到相应页面
			        e.Cancel = true;
			        // The target follows an escaped "|", which Uri.EscapeUriString turns into
			        // "%7C". For "about:login%7C/a.aspx" the split gives ["about:login",
			        // "/a.aspx"], and "/a.aspx" becomes the goto value. Without a second part,
			        // goto stays empty.
			        var linkStrArray = e.Url.AbsoluteUri.Split(new string[]{ Uri.EscapeUriString("|")}, StringSplitOptions.RemoveEmptyEntries);
			        string gotoURL = string.Empty;
			        if (linkStrArray.Length > 1)
			        {
				        gotoURL = linkStrArray[1];
			        }
			        var url = string.Format("{0}/Provider.ashx?do=CheckAddInLogin&goto={1}", Common.URLHead,
				        Uri.EscapeUriString(gotoURL));
			        // The login-check URL is passed through GetUrlWithEncryptData before
			        // navigating, so the server receives the add-in's stored encrypted data along
			        // with the goto target.
			        url = Common.GetUrlWithEncryptData(url);
			        this.webBrowser1.Navigate(url);
		        }
		        else if (e.Url.AbsoluteUri.ToLower().StartsWith("about:"))
		        {
			        // Any other about: address is refused, and the user is offered the site's home
			        // page in the system's default handler. Ordinary http addresses fall past
			        // every branch and load normally.
			        e.Cancel = true;
			        DialogResult dr = MessageBox.Show("无法识别的协议。可能您需要重新安装本程序。\n\n要立即打开下载页面吗？", "异常", MessageBoxButtons.YesNo);
			        if (dr == DialogResult.Yes)
			        {
				        Process.Start(Common.URLHead);
			        }
		        }
	        }
	        private void buImportCode_Click(object sender, HtmlElementEventArgs e)
	        {
		        // This runs as an HTML element event. Any exception inside the try is swallowed
		        // and is written to the output pane only in debug mode.
		        if (Connect.Instance == null)
		        {
			        return;
		        }
        		
		        try
		        {
			        var doc = Connect.Instance._addInInstance.DTE.ActiveDocument;
			        if (doc == null)
			        {
				        MessageBox.Show("请先打开一个文档！");
				        return;
			        }
			        var sel = (TextSelection)doc.Selection;
			        string code = string.Empty;
			        string codeUrl = string.Empty;
			        string codeSubject = string.Empty;
			        HtmlElement ele = sender as HtmlElement;
			        // Values come from defaultValue, the input's value attribute as the server
			        // rendered it, not from any later edits. These elements are cast to the mshtml
			        // input class, and a non-input element throws into the catch.
			        var domCodeText = ele.Document.GetElementById("UsedInAddin_CodeText");
			        if (domCodeText != null)
			        {
				        var mshtmlCodeText = (mshtml.HTMLInputElementClass)domCodeText.DomElement;
				        code = mshtmlCodeText.defaultValue;
			        }
			        // Only the code text is required. Subject and URL may stay empty. The
			        // user-configured head and foot default to "" and are combined with the code
			        // by Common.GetCodeToBeImported.
			        if (!string.IsNullOrEmpty(code))
			        {
				        // 格式化代码
				        string codeHead = AltaTor.Share.ShareFunctions.GetCfgRegistry(Common.IDE.RegistryPath_ConfigForCurrentIDE, "CodeHead", "").ToString();
				        string codeFoot = AltaTor.Share.ShareFunctions.GetCfgRegistry(Common.IDE.RegistryPath_ConfigForCurrentIDE, "CodeFoot", "").ToString();
				        var domCodeUrl = ele.Document.GetElementById("UsedInAddin_CodeUrl");
				        if (domCodeUrl != null)
				        {
					        var mshtmlCodeURL = (mshtml.HTMLInputElementClass)domCodeUrl.DomElement;
					        codeUrl = mshtmlCodeURL.defaultValue;
				        }
				        var domCodeSubject = ele.Document.GetElementById("UsedInAddin_CodeSubject");
				        if (domCodeSubject != null)
				        {
					        var mshtmlCodeSubject = (mshtml.HTMLInputElementClass)domCodeSubject.DomElement;
					        codeSubject = mshtmlCodeSubject.defaultValue;
				        }
				        code = Common.GetCodeToBeImported(codeSubject, codeUrl, code, codeHead, codeFoot);                
				        // 插入代码
				        sel.Insert(code, (int)vsInsertFlags.vsInsertFlagsCollapseToEnd);
				        // 激活当前文档
				        Connect.Instance._applicationObject.ActiveDocument.Activate();
			        }			
		        }
		        catch (Exception ex)
		        {
			        if (Common.IsDebug)
			        {
				        Connect.Instance.ShowOutputMessage("DEBUG > Error: " + ex.ToString());
			        }
		        }
	        }
		#endregion

        #region 内部方法
	        private void ShowLoading(bool isLoading)
	        {
		        // The browser and the loading label are always shown as opposites, so exactly one
		        // of them is visible.
		        this.webBrowser1.Visible = !isLoading;
		        this.lbLoading.Visible = isLoading;
	        }
	        private void webBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e)
	        {
		        // A placeholder title that stays until DocumentCompleted sets the real page title,
		        // or keeps this one for blank pages.
		        this.FormTitle.Text = "代码库 - 正在加载...";
	        }
	        private void webBrowser1_NewWindow(object sender, CancelEventArgs e)
	        {
		        // Links that would open a new window are dropped, so every page stays in this
		        // single embedded browser.
		        e.Cancel = true;
	        }
	        void MForm_SizeChanged(object sender, EventArgs e)
	        {
		        // The owner copies both visibility and window state, so minimizing or hiding this
		        // form does the same to its backdrop.
		        this.Owner.Visible = this.Visible;
		        this.Owner.WindowState = this.WindowState;
	        }
	        void MForm_FormClosing(object sender, FormClosingEventArgs e)
	        {
		        if (Connect.Instance != null)
		        {
			        // The slider value, 25..255, is saved as "Opacity" under the current IDE's
			        // config key, but only while the add-in instance exists.
			        AltaTor.Share.ShareFunctions.SetCfgRegistry(Common.IDE.RegistryPath_ConfigForCurrentIDE, "Opacity", this.trackBarAlpha.Value);
		        }
		        // The IsDisposed and Disposing checks keep a second close from disposing the
		        // browser or the owner twice.
		        if (!this.webBrowser1.IsDisposed && !this.webBrowser1.Disposing)
		        {
			        this.webBrowser1.Dispose();
		        }
		        if (!this.Owner.IsDisposed && !this.Owner.Disposing)
		        {
			        this.Owner.Dispose();
		        }
	        }
	        void MForm_VisibleChanged(object sender, EventArgs e)
	        {
		        this.Owner.Visible = this.Visible;
		        this.Owner.WindowState = this.WindowState;
	        }
	        void controlBu_Min_Click(object sender, EventArgs e)
	        {
		        this.WindowState = FormWindowState.Minimized;
	        }
	        void controlBu_Close_Click(object sender, EventArgs e)
	        {
		        this.Close();
	        }
	        private void lbVersion_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	        {// 点击跳到下载页面
		        Process.Start(Common.URLHead);
	        }
        #endregion
    }
}
