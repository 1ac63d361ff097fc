/*
 * Carries an account request (email, password, time, add-in version, IDE and action) as one
 * encrypted string. ToString joins the fields with Const.EncryptStrSpliter and DES-encrypts the
 * result with Const.DESKEY. Parse reverses this and rebuilds the IDE from its numeric version.
 */
using System;
using uoLib.Security;

namespace AltaTor.Share
{
    public class EncryptData
    {
        #region  ==常量==
        public const string Action_RegUser = "RegUser";
        public const string Action_ChangePassword = "ChangePassword";
        #endregion

        public string Email = string.Empty;
        public string Psw = string.Empty;
        public DateTime Time;
        public string AddinVersion;
        public IDE IDE;
        public string Action = string.Empty;


        /// <summary>
        /// Parse keeps this construction time when the encoded time cannot be parsed.
        /// </summary>
        public EncryptData()
        {
            this.Time = DateTime.Now;
        }

        /// <summary>
        /// 解析加密数据
        /// </summary>
        /// <param name="dataStr">待解析的加密字符串</param>
        /// <returns>返回解析后的数据，解析失败则返回null</returns>
        public static EncryptData Parse(string dataStr)
        {
            if (string.IsNullOrEmpty(dataStr))
            {
                return null;
            }
            else
            {
                // Spaces become plus signs again because decoding a query string turns '+' into a
                // space.
                dataStr = DES.DecryptStr(Const.DESKEY, dataStr.Replace(" ", "+"));
                EncryptData result = new EncryptData();
                // StringSplitOptions.None keeps empty fields, so each field stays at its position.
                // The trailing separator that ToString writes yields a seventh, empty element,
                // which is ignored. With fewer than six elements, the indexing throws and Parse
                // returns null.
                string[] strs = dataStr.Split(new string[] { Const.EncryptStrSpliter }, StringSplitOptions.None);
                try
                {
                    result.Email = strs[0];
                    result.Psw = strs[1];
                    DateTime t;
                    if (DateTime.TryParse(strs[2], out t))
                    {
                        result.Time = t;
                    }

                    result.AddinVersion = strs[3];

                    float ver;
                    // A Version such as "9.0" parses to 9, so it maps back to the same IDE. An
                    // unparsable value leaves IDE null. An unsupported number makes the IDE
                    // constructor throw, and the catch returns null.
                    if (float.TryParse(strs[4], out ver))
                    {
                        result.IDE = new IDE((int)ver);
                    }
                    result.Action = strs[5];
                    return result;
                }
                catch
                {//解析失败
                    return null;
                }
            }

        }


        public override string ToString()
        {
            // A null IDE is written as an empty field, which Parse reads back as a null IDE.
            string t = this.Email
                          + Const.EncryptStrSpliter
                          + this.Psw
                          + Const.EncryptStrSpliter
                          + this.Time.ToString()
                          + Const.EncryptStrSpliter
                          + this.AddinVersion
                          + Const.EncryptStrSpliter
                          + (this.IDE == null ? "" : this.IDE.Version)
                          + Const.EncryptStrSpliter
                          + this.Action
                          + Const.EncryptStrSpliter;
            return DES.EncryptStr(Const.DESKEY, t);
        }
    }
}
