namespace AltaTor_Installer {
    partial class FMain {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FMain));
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox2010 = new System.Windows.Forms.CheckBox();
            this.checkBox2008 = new System.Windows.Forms.CheckBox();
            this.checkBox2005 = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPath = new System.Windows.Forms.TextBox();
            this.buGetPath = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.bar = new System.Windows.Forms.ProgressBar();
            this.lbInfo = new System.Windows.Forms.Label();
            this.buClose = new System.Windows.Forms.Button();
            this.buUnInstall = new System.Windows.Forms.Button();
            this.buInstall = new System.Windows.Forms.Button();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(10, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(455, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "感谢使用AltaTor，此程序可以将插件安装到您的Visual Studio中，或者卸载插件。";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBox2010);
            this.groupBox1.Controls.Add(this.checkBox2008);
            this.groupBox1.Controls.Add(this.checkBox2005);
            this.groupBox1.Location = new System.Drawing.Point(14, 79);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(467, 47);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "请选择要操作的目标环境：";
            // 
            // checkBox2010
            // 
            this.checkBox2010.AutoSize = true;
            this.checkBox2010.Enabled = false;
            this.checkBox2010.Location = new System.Drawing.Point(291, 20);
            this.checkBox2010.Name = "checkBox2010";
            this.checkBox2010.Size = new System.Drawing.Size(132, 16);
            this.checkBox2010.TabIndex = 2;
            this.checkBox2010.Text = "Visual Studio 2010";
            this.checkBox2010.UseVisualStyleBackColor = true;
            // 
            // checkBox2008
            // 
            this.checkBox2008.AutoSize = true;
            this.checkBox2008.Enabled = false;
            this.checkBox2008.Location = new System.Drawing.Point(153, 20);
            this.checkBox2008.Name = "checkBox2008";
            this.checkBox2008.Size = new System.Drawing.Size(132, 16);
            this.checkBox2008.TabIndex = 1;
            this.checkBox2008.Text = "Visual Studio 2008";
            this.checkBox2008.UseVisualStyleBackColor = true;
            // 
            // checkBox2005
            // 
            this.checkBox2005.AutoSize = true;
            this.checkBox2005.Enabled = false;
            this.checkBox2005.Location = new System.Drawing.Point(15, 20);
            this.checkBox2005.Name = "checkBox2005";
            this.checkBox2005.Size = new System.Drawing.Size(132, 16);
            this.checkBox2005.TabIndex = 0;
            this.checkBox2005.Text = "Visual Studio 2005";
            this.checkBox2005.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 145);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "安装路径：";
            // 
            // tbPath
            // 
            this.tbPath.Location = new System.Drawing.Point(83, 142);
            this.tbPath.Name = "tbPath";
            this.tbPath.Size = new System.Drawing.Size(311, 21);
            this.tbPath.TabIndex = 3;
            // 
            // buGetPath
            // 
            this.buGetPath.Location = new System.Drawing.Point(406, 140);
            this.buGetPath.Name = "buGetPath";
            this.buGetPath.Size = new System.Drawing.Size(75, 23);
            this.buGetPath.TabIndex = 4;
            this.buGetPath.Text = "浏览";
            this.buGetPath.UseVisualStyleBackColor = true;
            this.buGetPath.Click += new System.EventHandler(this.buGetPath_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.buGetPath);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.tbPath);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(493, 173);
            this.panel1.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.DodgerBlue;
            this.panel2.Controls.Add(this.label1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(493, 63);
            this.panel2.TabIndex = 5;
            // 
            // bar
            // 
            this.bar.Location = new System.Drawing.Point(12, 179);
            this.bar.Name = "bar";
            this.bar.Size = new System.Drawing.Size(469, 23);
            this.bar.TabIndex = 6;
            // 
            // lbInfo
            // 
            this.lbInfo.AutoSize = true;
            this.lbInfo.Location = new System.Drawing.Point(10, 205);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new System.Drawing.Size(53, 12);
            this.lbInfo.TabIndex = 7;
            this.lbInfo.Text = "准备就绪";
            // 
            // buClose
            // 
            this.buClose.Location = new System.Drawing.Point(406, 214);
            this.buClose.Name = "buClose";
            this.buClose.Size = new System.Drawing.Size(75, 23);
            this.buClose.TabIndex = 8;
            this.buClose.Text = "关闭";
            this.buClose.UseVisualStyleBackColor = true;
            this.buClose.Click += new System.EventHandler(this.buClose_Click);
            // 
            // buUnInstall
            // 
            this.buUnInstall.Location = new System.Drawing.Point(325, 214);
            this.buUnInstall.Name = "buUnInstall";
            this.buUnInstall.Size = new System.Drawing.Size(75, 23);
            this.buUnInstall.TabIndex = 9;
            this.buUnInstall.Text = "卸载";
            this.buUnInstall.UseVisualStyleBackColor = true;
            this.buUnInstall.Click += new System.EventHandler(this.buUnInstall_Click);
            // 
            // buInstall
            // 
            this.buInstall.Location = new System.Drawing.Point(244, 214);
            this.buInstall.Name = "buInstall";
            this.buInstall.Size = new System.Drawing.Size(75, 23);
            this.buInstall.TabIndex = 10;
            this.buInstall.Text = "安装";
            this.buInstall.UseVisualStyleBackColor = true;
            this.buInstall.Click += new System.EventHandler(this.buInstall_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(12, 225);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(191, 12);
            this.linkLabel1.TabIndex = 11;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "http://selvivex.com/";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // FMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(493, 249);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.buInstall);
            this.Controls.Add(this.buUnInstall);
            this.Controls.Add(this.buClose);
            this.Controls.Add(this.lbInfo);
            this.Controls.Add(this.bar);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AltaTor 安装/卸载程序";
            this.Load += new System.EventHandler(this.FMain_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBox2010;
        private System.Windows.Forms.CheckBox checkBox2008;
        private System.Windows.Forms.CheckBox checkBox2005;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbPath;
        private System.Windows.Forms.Button buGetPath;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ProgressBar bar;
        private System.Windows.Forms.Label lbInfo;
        private System.Windows.Forms.Button buClose;
        private System.Windows.Forms.Button buUnInstall;
        private System.Windows.Forms.Button buInstall;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.LinkLabel linkLabel1;

    }
}
