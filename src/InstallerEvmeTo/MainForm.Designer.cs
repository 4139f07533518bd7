using System.Drawing;
using System.Windows.Forms;

namespace InstallerEvmeTo
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnInstall;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtInstallFolder;
        private System.Windows.Forms.Label label1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            btnInstall = new Button();
            btnBrowse = new Button();
            txtInstallFolder = new TextBox();
            label1 = new Label();
            SuspendLayout();
            // 
            // btnInstall
            // 
            btnInstall.BackColor = Color.Gainsboro;
            btnInstall.BackgroundImageLayout = ImageLayout.Center;
            btnInstall.Location = new Point(509, 114);
            btnInstall.Margin = new Padding(4);
            btnInstall.Name = "btnInstall";
            btnInstall.Size = new Size(99, 32);
            btnInstall.TabIndex = 0;
            btnInstall.Text = "Install";
            btnInstall.UseVisualStyleBackColor = false;
            btnInstall.Click += installButton_Click;
            // 
            // btnBrowse
            // 
            btnBrowse.BackColor = Color.Transparent;
            btnBrowse.FlatAppearance.BorderSize = 0;
            btnBrowse.FlatStyle = FlatStyle.Flat;
            btnBrowse.Font = new Font("Segoe UI", 20F);
            btnBrowse.Location = new Point(616, 43);
            btnBrowse.Margin = new Padding(4);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new Size(60, 43);
            btnBrowse.TabIndex = 1;
            btnBrowse.Text = "📁";
            btnBrowse.UseMnemonic = false;
            btnBrowse.UseVisualStyleBackColor = false;
            btnBrowse.Click += btnBrowse_Click;
            // 
            // txtInstallFolder
            // 
            txtInstallFolder.Location = new Point(162, 56);
            txtInstallFolder.Margin = new Padding(4);
            txtInstallFolder.Name = "txtInstallFolder";
            txtInstallFolder.Size = new Size(446, 29);
            txtInstallFolder.TabIndex = 2;
            txtInstallFolder.Text = @"C:\EvmeTo";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 59);
            label1.Name = "label1";
            label1.Size = new Size(134, 21);
            label1.TabIndex = 3;
            label1.Text = "Installation folder:";
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(9F, 21F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.ControlLight;
            ClientSize = new Size(680, 159);
            Controls.Add(label1);
            Controls.Add(txtInstallFolder);
            Controls.Add(btnBrowse);
            Controls.Add(btnInstall);
            Font = new Font("Segoe UI", 12F);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4);
            Name = "MainForm";
            RightToLeft = RightToLeft.No;
            Text = "MainForm";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
