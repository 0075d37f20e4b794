namespace LannoVel
{
    partial class SetSettingsName
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label promptLbl;
        private System.Windows.Forms.TextBox nameText;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;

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
            this.promptLbl = new System.Windows.Forms.Label();
            this.nameText = new System.Windows.Forms.TextBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // promptLbl
            // 
            this.promptLbl.Location = new System.Drawing.Point(12, 12);
            this.promptLbl.Name = "promptLbl";
            this.promptLbl.Size = new System.Drawing.Size(276, 20);
            this.promptLbl.Text = "Name of the settings set:";
            // 
            // nameText
            // 
            this.nameText.Location = new System.Drawing.Point(12, 36);
            this.nameText.Name = "nameText";
            this.nameText.Size = new System.Drawing.Size(276, 20);
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(112, 68);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(80, 25);
            this.okBtn.Text = "OK";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(208, 68);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(80, 25);
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // SetSettingsName
            // 
            this.AcceptButton = this.okBtn;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(300, 105);
            this.Controls.Add(this.promptLbl);
            this.Controls.Add(this.nameText);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetSettingsName";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings set";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
