using System;
using System.Windows.Forms;
using AltaTor.Share;

namespace AltaTor.Addin
{
    /// <summary>
    /// The window behind the see-through MForm; it is the one shown in the taskbar.
    /// </summary>
    public class BackgroundForm : Form
    {
        public MForm ChildForm { get; private set; }

        public BackgroundForm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = true;
            this.Icon = Res.Default.ICO;
            this.Text = "AltaTor";
            this.ChildForm = new MForm();
            this.Size = this.ChildForm.Size;
            this.ChildForm.Owner = this;
            // Restores the opacity MForm saved when it was last closed.
            this.ChildForm.trackBarAlpha.Value = Convert.ToInt32(ShareFunctions.GetCfgRegistry(Common.IDE.RegistryPath_ConfigForCurrentIDE, "Opacity", this.ChildForm.trackBarAlpha.Value));
        }

        public void ShowAndGotoURL(string url)
        {
            this.Show();
            this.ChildForm.ShowAndGotoURL(url);
        }

        public void ReSetOpacity(int value)
        {
            this.Opacity = value / 255.0;
        }
    }
}
