namespace AltaTor.Addin
{
    partial class MForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.FormTitle = new System.Windows.Forms.Label();
            this.lbCopyright = new System.Windows.Forms.Label();
            this.trackBarAlpha = new System.Windows.Forms.TrackBar();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lbLoading = new System.Windows.Forms.Label();
            this.lbVersion = new System.Windows.Forms.LinkLabel();
            this.controlBu_Min = new ImageBu();
            this.controlBu_Close = new ImageBu();
            this.webBrowser1 = new AdvWebBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarAlpha)).BeginInit();
            this.SuspendLayout();
            // 
            // FormTitle
            // 
            this.FormTitle.AutoSize = true;
            this.FormTitle.BackColor = System.Drawing.Color.Transparent;
            this.FormTitle.Location = new System.Drawing.Point(152, 16);
            this.FormTitle.Name = "FormTitle";
            this.FormTitle.Size = new System.Drawing.Size(53, 12);
            this.FormTitle.TabIndex = 3;
            this.FormTitle.Text = "AltaTor";
            this.FormTitle.Visible = false;
            // 
            // lbCopyright
            // 
            this.lbCopyright.AutoSize = true;
            this.lbCopyright.BackColor = System.Drawing.Color.Transparent;
            this.lbCopyright.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCopyright.Location = new System.Drawing.Point(145, 546);
            this.lbCopyright.Name = "lbCopyright";
            this.lbCopyright.Size = new System.Drawing.Size(103, 15);
            this.lbCopyright.TabIndex = 4;
            this.lbCopyright.Text = "© codelib.example 2010";
            this.lbCopyright.Visible = false;
            // 
            // trackBarAlpha
            // 
            this.trackBarAlpha.AutoSize = false;
            this.trackBarAlpha.LargeChange = 10;
            this.trackBarAlpha.Location = new System.Drawing.Point(735, 7);
            this.trackBarAlpha.Maximum = 255;
            this.trackBarAlpha.Minimum = 25;
            this.trackBarAlpha.Name = "trackBarAlpha";
            this.trackBarAlpha.Size = new System.Drawing.Size(104, 18);
            this.trackBarAlpha.SmallChange = 10;
            this.trackBarAlpha.TabIndex = 6;
            this.trackBarAlpha.TabStop = false;
            this.trackBarAlpha.TickStyle = System.Windows.Forms.TickStyle.None;
            this.toolTip1.SetToolTip(this.trackBarAlpha, "调整透明度");
            this.trackBarAlpha.Value = 255;
            this.trackBarAlpha.Visible = false;
            // 
            // lbLoading
            // 
            this.lbLoading.AutoSize = true;
            this.lbLoading.BackColor = System.Drawing.Color.Transparent;
            this.lbLoading.Location = new System.Drawing.Point(477, 267);
            this.lbLoading.Name = "lbLoading";
            this.lbLoading.Size = new System.Drawing.Size(119, 12);
            this.lbLoading.TabIndex = 7;
            this.lbLoading.Text = "正在加载，请稍等...";
            // 
            // lbVersion
            // 
            this.lbVersion.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbVersion.ForeColor = System.Drawing.Color.Black;
            this.lbVersion.LinkColor = System.Drawing.Color.Black;
            this.lbVersion.Location = new System.Drawing.Point(621, 548);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(273, 13);
            this.lbVersion.TabIndex = 8;
            this.lbVersion.TabStop = true;
            this.lbVersion.Text = "本地版本：0.0.0.0   最新版本：0.0.0.0";
            this.lbVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lbVersion.VisitedLinkColor = System.Drawing.Color.Black;
            this.lbVersion.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbVersion_LinkClicked);
            // 
            // controlBu_Min
            // 
            this.controlBu_Min.BackColor = System.Drawing.Color.Brown;
            this.controlBu_Min.Img = null;
            this.controlBu_Min.ImgHover = null;
            this.controlBu_Min.Location = new System.Drawing.Point(842, 0);
            this.controlBu_Min.Margin = new System.Windows.Forms.Padding(0);
            this.controlBu_Min.Name = "controlBu_Min";
            this.controlBu_Min.Size = new System.Drawing.Size(28, 20);
            this.controlBu_Min.TabIndex = 2;
            // 
            // controlBu_Close
            // 
            this.controlBu_Close.BackColor = System.Drawing.Color.Brown;
            this.controlBu_Close.Img = null;
            this.controlBu_Close.ImgHover = null;
            this.controlBu_Close.Location = new System.Drawing.Point(870, 0);
            this.controlBu_Close.Margin = new System.Windows.Forms.Padding(0);
            this.controlBu_Close.Name = "controlBu_Close";
            this.controlBu_Close.Size = new System.Drawing.Size(38, 20);
            this.controlBu_Close.TabIndex = 1;
            // 
            // webBrowser1
            // 
            this.webBrowser1.AllowWebBrowserDrop = false;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(150, 40);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(750, 505);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.TabStop = false;
            this.webBrowser1.Url = new System.Uri("", System.UriKind.Relative);
            // 
            // MForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(908, 568);
            this.ControlBox = false;
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.lbLoading);
            this.Controls.Add(this.trackBarAlpha);
            this.Controls.Add(this.lbCopyright);
            this.Controls.Add(this.FormTitle);
            this.Controls.Add(this.controlBu_Min);
            this.Controls.Add(this.controlBu_Close);
            this.Controls.Add(this.webBrowser1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(908, 568);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(908, 568);
            this.Name = "MForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MForm";
            this.Load += new System.EventHandler(this.MForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarAlpha)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private AdvWebBrowser webBrowser1;
        private ImageBu controlBu_Close;
        private ImageBu controlBu_Min;
        private System.Windows.Forms.Label FormTitle;
        private System.Windows.Forms.Label lbCopyright;
        internal System.Windows.Forms.TrackBar trackBarAlpha;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lbLoading;
        private System.Windows.Forms.LinkLabel lbVersion;
    }
}
