/*
 * Tests the library window MForm that AltaTor.Connect.Lib opens, driving its private controls
 * through reflection on the host's UI thread. The tests cover the opacity slider and its saved
 * value, the browser's handling of KILL links and about:close, the refusal of new browser windows,
 * and how the add-in wraps imported code in its templates.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using AltaTor.Share;
using Extensibility;
using VisualStudio;
using Xunit;
using static AltaTor.Tests.AddinFixture;

namespace AltaTor.Tests
{
    [Collection("registry")]
    public class WindowTests
    {
        private readonly AddinFixture fixture;

        public WindowTests(AddinFixture fixture)
        {
            this.fixture = fixture;
        }

        static TrackBar Slider(Form window)
        {
            return InstallerTests.Field<TrackBar>(window, "trackBarAlpha");
        }

        [Fact]
        public void SliderSetsOpacityWhichIsSavedAndRestored()
        {
            Host host = fixture.Start(1033);
            host.Run("AltaTor.Connect.Lib");
            Form back = Window(host, "BackgroundForm"), window = Window(host, "MForm");
            // A slider value of 128 gives an opacity of 128/255 ≈ 0.502, compared to two decimals,
            // on both MForm and the background form.
            host.OnUi(() => Slider(window).Value = 128);
            Assert.Equal(128 / 255.0, window.Opacity, 2);
            Assert.Equal(128 / 255.0, back.Opacity, 2);
            // The close control is clicked through its OnClick method. This disposes both forms
            // and stores 128 as the Opacity config value.
            Raise(host, InstallerTests.Field<Control>(window, "controlBu_Close"), "OnClick", EventArgs.Empty);
            Assert.True(window.IsDisposed && back.IsDisposed);
            Assert.Equal(128, Config("Opacity"));

            // Reopening the window must restore the slider and the background opacity from the
            // saved value.
            host.Run("AltaTor.Connect.Lib");
            window = Window(host, "MForm");
            Assert.Equal(128, Slider(window).Value);
            Assert.Equal(128 / 255.0, Window(host, "BackgroundForm").Opacity, 2);
            // The slider goes back to 255, which gives an opacity of 255/255 = 1, before the
            // window is closed.
            host.OnUi(() => Slider(window).Value = 255);
            host.OnUi(() => window.Close());
            host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
        }

        /// <summary>Raises a control's event as the control itself does, through its On... method.</summary>
        static void Raise(Host host, object control, string method, object args)
        {
            // On... methods are protected, so they are looked up among non-public instance
            // methods.
            MethodInfo raise = control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
            host.OnUi(() => raise.Invoke(control, new[] { args }));
        }

        static WebBrowser Browser(Form window)
        {
            return (WebBrowser)window.GetType().GetProperty("Browser").GetValue(window);
        }

        static void Navigate(Host host, Form window, string url)
        {
            // Raising Navigating with an empty target frame runs the window's own navigation
            // handler.
            Raise(host, Browser(window), "OnNavigating", new WebBrowserNavigatingEventArgs(new Uri(url), ""));
        }

        [Fact]
        public void SiteLinksStoreCredentialsAndClose()
        {
            Host host = fixture.Start(1033);
            ClearConfig("UserEmail", "UserPsw");
            host.Run("AltaTor.Connect.Lib");
            Form window = Window(host, "MForm");
            // The password holds +, / and =, which must survive the trip through the link
            // unchanged.
            EncryptData data = new EncryptData { Email = "new@example.com", Psw = "pw+/=", Action = EncryptData.Action_RegUser };

            // When another parameter comes before KILL in the query, nothing is stored.
            Navigate(host, window, "about:config?X=1&KILL=" + data);
            Assert.Null(Config("UserEmail"));
            Navigate(host, window, "about:config?KILL=" + data);
            Assert.Equal("new@example.com", Config("UserEmail"));
            Assert.Equal("pw+/=", Config("UserPsw"));
            Assert.Contains("注册成功：new@example.com", Output(host));

            // about:close must dispose the window.
            Navigate(host, window, "about:close");
            Assert.True(window.IsDisposed);
            host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
        }
    
        [Fact]
        public void NewBrowserWindowsAreRefused()
        {
            Host host = fixture.Start(1033);
            host.Run("AltaTor.Connect.Lib");
            Form window = Window(host, "MForm");
            System.ComponentModel.CancelEventArgs newWindow = new System.ComponentModel.CancelEventArgs();
            // The handler must set Cancel, which stops the new window from opening.
            Raise(host, Browser(window), "OnNewWindow", newWindow);
            Assert.True(newWindow.Cancel);
            host.OnUi(() => window.Close());
            host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
        }
    
        [Fact]
        public void ImportedCodeIsWrappedInTheTemplates()
        {
            Host host = fixture.Start(1033);
            ShareFunctions.SetCfgRegistry(Vs.RegistryPath_ConfigForCurrentIDE, "UserAlias", "Demo");
            // GetCodeToBeImported is a public static method of AltaTor.Addin.Common in the loaded
            // add-in assembly, so it is called with a null target.
            MethodInfo wrap = host.AddIns[0].Object.GetType().Assembly.GetType("AltaTor.Addin.Common").GetMethod("GetCodeToBeImported");
            string code = (string)wrap.Invoke(null, new object[] { "Hello", "http://site/CodeInfo.aspx", "int a;", "// {$CodeSubject$} by {$AuthorAlias$}: {$Url$}", "// end {$CodeSubject$}" });
            // {$CodeSubject$} becomes the subject, {$AuthorAlias$} the stored UserAlias and
            // {$Url$} the link. Head, code and foot each end with a newline.
            Assert.Equal("// Hello by Demo: http://site/CodeInfo.aspx" + Environment.NewLine + "int a;" + Environment.NewLine + "// end Hello" + Environment.NewLine, code);
            host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
        }
    }
}
