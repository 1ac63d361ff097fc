/*
 * Finds, adds and removes the add-in's top-level popup on the IDE's main menu bar, identified only
 * by its caption, and adds the post command to the code editor's context menu. All of this goes
 * through the command bars of _applicationObject, with captions and descriptions taken from
 * GetLangStr.
 */
using System;
using Microsoft.VisualStudio.CommandBars;

namespace AltaTor
{
    public partial class Connect
    {
        private const string ToolControlCaption = "AltaTor";

        private CommandBar GetCommandBar(string name)
        {
            return ((CommandBars)_applicationObject.CommandBars)[name];
        }

        /// <summary>The "AltaTor" popup on the main menu, or null.</summary>
        private CommandBarControl GetExistedAltaTorToolControl()
        {
            foreach (CommandBarControl c in GetCommandBar("MenuBar").Controls)
            {
                // Matching is by caption alone, so the first control captioned "AltaTor" is
                // returned, whoever added it.
                if (c.Caption == ToolControlCaption) return c;
            }
            return null;
        }

        private CommandBarControl AddAltaTorToolControl()
        {
            CommandBar menuBar = GetCommandBar("MenuBar");
            // A position of Count + 1 puts the popup after every control already on the menu bar.
            return AddCommandBarPopup(menuBar, ToolControlCaption, GetLangStr("AltaTorDescription"), menuBar.Controls.Count + 1);
        }

        private void RemoveExistedAltaTorToolControl()
        {
            CommandBarControl c = GetExistedAltaTorToolControl();
            // Only the first match is deleted; a second popup with the same caption would stay.
            if (c != null) c.Delete();
        }

        /// <summary>Adds PostToAltaTor to the code editor's context menu.</summary>
        private void AddCmdToContextMenu()
        {
            AddNamedCommand2(GetCommandBar("Code Window"), CMDNAME_PostToAltaTor
                , GetLangStr(CMDNAME_PostToAltaTor), GetLangStr("PostToAltaTorDescription"), true, 59);
        }
    }
}
