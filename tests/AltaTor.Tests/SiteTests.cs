/*
 * Starts a host against the local site with stored credentials and checks what the add-in records
 * on load. With the password the site accepts, the add-in saves the user's alias and the add-in
 * version and prints success lines. With a wrong password it prints a failure line and saves no
 * alias.
 */
using System;
using AltaTor.Share;
using Extensibility;
using VisualStudio;
using Xunit;
using static AltaTor.Tests.AddinFixture;

namespace AltaTor.Tests
{
    [Collection("registry")]
    public class SiteTests
    {
        private readonly AddinFixture fixture;

        public SiteTests(AddinFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void LoadFetchesTheUsersAliasAndWelcome()
        {
            // The values are cleared first, so anything found afterwards comes from this load.
            ClearConfig("UserAlias", "Version");
            ShareFunctions.SetCfgRegistry(Vs.RegistryPath_ConfigForCurrentIDE, "UserEmail", "demo@example.com");
            ShareFunctions.SetCfgRegistry(Vs.RegistryPath_ConfigForCurrentIDE, "UserPsw", "demo123");
            Host host = fixture.Start(2052);
            // "Demo" is the alias the local site returns for these credentials.
            Assert.Equal("Demo", Config("UserAlias"));
            Assert.Equal(ShareFunctions.GetVersion().ToString(), Config("Version"));
            Assert.Contains("<AltaTor> 加载用户信息...成功\n", Output(host));
            Assert.Contains("<AltaTor> 欢迎使用 AltaTor 代码库！\n", Output(host));
            host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
        }

        [Fact]
        public void WrongPasswordStoresNoAlias()
        {
            // The old alias is cleared so that a null result proves the failed load wrote nothing.
            ClearConfig("UserAlias");
            ShareFunctions.SetCfgRegistry(Vs.RegistryPath_ConfigForCurrentIDE, "UserEmail", "demo@example.com");
            ShareFunctions.SetCfgRegistry(Vs.RegistryPath_ConfigForCurrentIDE, "UserPsw", "wrong");
            Host host = fixture.Start(2052);
            Assert.Contains("<AltaTor> 加载用户信息...失败\n", Output(host));
            Assert.Null(Config("UserAlias"));
            host.Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
        }
    }
}
