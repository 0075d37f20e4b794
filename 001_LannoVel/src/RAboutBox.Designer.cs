namespace LannoVel
{
    partial class RAboutBox
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label productLbl;
        private System.Windows.Forms.Label versionLbl;
        private System.Windows.Forms.Label descriptionLbl;
        private System.Windows.Forms.Button okBtn;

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
            this.productLbl = new System.Windows.Forms.Label();
            this.versionLbl = new System.Windows.Forms.Label();
            this.descriptionLbl = new System.Windows.Forms.Label();
            this.okBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // productLbl
            // 
            this.productLbl.Location = new System.Drawing.Point(12, 12);
            this.productLbl.Name = "productLbl";
            this.productLbl.Size = new System.Drawing.Size(316, 20);
            // 
            // versionLbl
            // 
            this.versionLbl.Location = new System.Drawing.Point(12, 36);
            this.versionLbl.Name = "versionLbl";
            this.versionLbl.Size = new System.Drawing.Size(316, 20);
            // 
            // descriptionLbl
            // 
            this.descriptionLbl.Location = new System.Drawing.Point(12, 60);
            this.descriptionLbl.Name = "descriptionLbl";
            this.descriptionLbl.Size = new System.Drawing.Size(316, 40);
            this.descriptionLbl.Text = "Setup and reading of laser distance sensors over the serial line and Ethernet.";
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(248, 108);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(80, 25);
            this.okBtn.Text = "OK";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // RAboutBox
            // 
            this.ClientSize = new System.Drawing.Size(340, 145);
            this.Controls.Add(this.productLbl);
            this.Controls.Add(this.versionLbl);
            this.Controls.Add(this.descriptionLbl);
            this.Controls.Add(this.okBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RAboutBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
