namespace LannoVel
{
    partial class MessageForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label textLbl;
        private System.Windows.Forms.Button yesBtn;
        private System.Windows.Forms.Button noBtn;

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
            this.textLbl = new System.Windows.Forms.Label();
            this.yesBtn = new System.Windows.Forms.Button();
            this.noBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textLbl
            // 
            this.textLbl.Location = new System.Drawing.Point(12, 12);
            this.textLbl.Name = "textLbl";
            this.textLbl.Size = new System.Drawing.Size(296, 60);
            // 
            // yesBtn
            // 
            this.yesBtn.Location = new System.Drawing.Point(72, 80);
            this.yesBtn.Name = "yesBtn";
            this.yesBtn.Size = new System.Drawing.Size(80, 25);
            this.yesBtn.Click += new System.EventHandler(this.yesBtn_Click);
            // 
            // noBtn
            // 
            this.noBtn.Location = new System.Drawing.Point(168, 80);
            this.noBtn.Name = "noBtn";
            this.noBtn.Size = new System.Drawing.Size(80, 25);
            this.noBtn.Click += new System.EventHandler(this.noBtn_Click);
            // 
            // MessageForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 117);
            this.Controls.Add(this.textLbl);
            this.Controls.Add(this.yesBtn);
            this.Controls.Add(this.noBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
    }
}
