/*
 * Checks that EncryptData survives a trip through ToString and Parse, that Parse returns null for
 * null or foreign text, and that GetUrlWithEncryptData adds the encoded data as the URL's KILL
 * parameter.
 */
using System;
using AltaTor.Share;
using Xunit;

namespace AltaTor.Tests
{
    public class ShareTests
    {
        static EncryptData Sample()
        {
            // The space and plus in the password test how they are encoded. IDE 2010 must come
            // back with Version "10.0".
            return new EncryptData { Email = "a@b.c", Psw = "p w+d", AddinVersion = "1.2.3.4", IDE = new IDE(2010), Action = EncryptData.Action_RegUser };
        }

        [Fact]
        public void EncryptDataRoundTrips()
        {
            EncryptData back = EncryptData.Parse(Sample().ToString());
            Assert.Equal("a@b.c", back.Email);
            Assert.Equal("p w+d", back.Psw);
            Assert.Equal("1.2.3.4", back.AddinVersion);
            Assert.Equal("10.0", back.IDE.Version);
            Assert.Equal(EncryptData.Action_RegUser, back.Action);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("not ciphertext")]
        public void EncryptDataParseRejects(string text)
        {
            Assert.Null(EncryptData.Parse(text));
        }

        [Theory]
        [InlineData("http://site/Provider.ashx?do=GetUserInfo", "?do=GetUserInfo&KILL=")]
        [InlineData("http://site/AddIn/Default.aspx", "Default.aspx?KILL=")]
        public void UrlCarriesEncryptData(string url, string expected)
        {
            string result = ShareFunctions.GetUrlWithEncryptData(url, Sample());
            int at = result.IndexOf(expected);
            // at > 0 requires the expected text to appear after the start of the result.
            Assert.True(at > 0, result);
            // A query string travels with '+' read back as a space, as a server decodes it.
            string kill = result.Substring(at + expected.Length).Replace('+', ' ');
            Assert.Equal("a@b.c", EncryptData.Parse(kill).Email);
        }
    }
}
