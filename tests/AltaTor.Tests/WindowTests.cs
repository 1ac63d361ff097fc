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
            host.OnUi(() => Slider(window).Value = 128);
            Assert.Equal(128 / 255.0, window.Opacity, 2);
            Assert.Equal(128 / 255.0, back.Opacity, 2);
            host.OnUi(() => window.Close());
            Assert.True(window.IsDisposed && back.IsDisposed);
            Assert.Equal(128, Config("Opacity"));

            host.Run("AltaTor.Connect.Lib");
            window = Window(host, "MForm");
            Assert.Equal(128, Slider(window).Value);
            Assert.Equal(128 / 255.0, Window(host, "BackgroundForm").Opacity, 2);
            host.OnUi(() => Slider(window).Value = 255);
            host.OnUi(() => window.Close());
            host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
        }

        static void Navigate(Host host, Form window, string url)
        {
            WebBrowser browser = (WebBrowser)window.GetType().GetProperty("Browser").GetValue(window);
            MethodInfo raise = typeof(WebBrowser).GetMethod("OnNavigating", BindingFlags.NonPublic | BindingFlags.Instance);
            host.OnUi(() => raise.Invoke(browser, new object[] { new WebBrowserNavigatingEventArgs(new Uri(url), "") }));
        }

        [Fact]
        public void SiteLinksStoreCredentialsAndClose()
        {
            Host host = fixture.Start(1033);
            ClearConfig("UserEmail", "UserPsw");
            host.Run("AltaTor.Connect.Lib");
            Form window = Window(host, "MForm");
            EncryptData data = new EncryptData { Email = "new@example.com", Psw = "pw+/=", Action = EncryptData.Action_RegUser };

            Navigate(host, window, "about:config?X=1&KILL=" + data);
            Assert.Null(Config("UserEmail"));
            Navigate(host, window, "about:config?KILL=" + data);
            Assert.Equal("new@example.com", Config("UserEmail"));
            Assert.Equal("pw+/=", Config("UserPsw"));
            Assert.Contains("注册成功：new@example.com", Output(host));

            Navigate(host, window, "about:close");
            Assert.True(window.IsDisposed);
            host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
        }
    }
}
