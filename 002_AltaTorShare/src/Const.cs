/*
 * Holds the constants shared by the other types: the DES key and field separator EncryptData uses,
 * the query key for encrypted URL data, a per-user registry root, and an HTML user agreement.
 */
namespace AltaTor.Share
{
    public class Const
    {
        public const string UrlHead = "http://selvivex.com";
        public const string DESKEY = "YOUR-DES-KEY-16!";
        public const string EncryptStrSpliter = "$SELVIVEX.COM$";
        public const string EncryptKeyName = "KILL";
        public const string RegistryPath_AltaTorRoot = @"Software\selvivex.com\AltaTor";

        public const string UserAgreement = @"<ol><li>本系统仅提供平台，放弃对系统中用户上传的代码的所有权。但同时本系统也不对用户上传的任何代码的安全性、稳定性、可靠性、可用性和受保护性负责。本系统默认认为用户上传的代码为开放的、无版权的代码，本系统不对代码的来源负责。若您发现系统中有受保护的代码，请联系我们。</li><li>您上传的代码会被他人看到，因此代码中请勿保护任何私人的、受保护的信息。我们不对这些信息的泄露及其造成的后果负任何责任。</li></ol>";

    }
}
