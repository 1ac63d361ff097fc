/*
 * Holds string constants for editor document kind GUIDs and a Windows message id. Text, CS and H
 * share one GUID string, so comparing against any of them matches the same documents.
 */
using System;

namespace AltaTor.Addin
{
    internal static class DocumentKind
    {
        public const string Text = "{8E7B96A8-E33D-11D0-A6D5-00C04FB67F6A}";
        public const string SQL = "{C68EA39B-DC7B-472B-B0EC-68DB0603AB94}";
        public const string CS = "{8E7B96A8-E33D-11D0-A6D5-00C04FB67F6A}";
        public const string HTML = "{C76D83F8-A489-11D0-8195-00A0C91BBEE3}";
        public const string JS = "{A52A054C-5228-4819-B568-E5B8040801B5}";
        public const string ASPX = "{57312C73-6202-49E9-B1E1-40EA1A6DC1F6}";
        public const string ASCX = "{F390D63C-F7D8-4E74-AA04-57C1ECF53D4D}";
        public const string H = "{8E7B96A8-E33D-11D0-A6D5-00C04FB67F6A}";
    }
    internal static class WMMessage
    {
        /// <summary>
        /// Win32 message id for a key press.
        /// </summary>
        public const Int32 WM_KEYDOWN = 0x100;
    }
}
