using System.Drawing;
using System.Windows.Forms;

namespace InstallerEvmeTo
{
    partial class ProgressForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lblPercentage;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
            lblStatus = new Label();
            progressBar1 = new ProgressBar();
            lblPercentage = new Label();
            SuspendLayout();
            // 
            // lblStatus
            // 
            lblStatus.AutoSize = true;
            lblStatus.Location = new Point(12, 22);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new Size(109, 15);
            lblStatus.TabIndex = 0;
            lblStatus.Text = "Starting installation";
            // 
            // progressBar1
            // 
            progressBar1.Location = new Point(12, 51);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(109, 23);
            progressBar1.Style = ProgressBarStyle.Continuous;
            progressBar1.TabIndex = 1;
            // 
            // lblPercentage
            // 
            lblPercentage.AutoSize = true;
            lblPercentage.Font = new Font("Segoe UI", 12F);
            lblPercentage.Location = new Point(140, 51);
            lblPercentage.Name = "lblPercentage";
            lblPercentage.Size = new Size(40, 21);
            lblPercentage.TabIndex = 2;
            lblPercentage.Text = "..........";
            // 
            // ProgressForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(268, 100);
            Controls.Add(lblPercentage);
            Controls.Add(progressBar1);
            Controls.Add(lblStatus);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ProgressForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "EvmeTo Installer";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
