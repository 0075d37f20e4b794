namespace LannoVel
{
    partial class DiscoverForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.Label rangeLbl;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label infoLbl;
        private System.Windows.Forms.Label stateLbl;
        private System.Windows.Forms.Button discoverBtn;
        private System.Windows.Forms.Button closeBtn;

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
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.rangeLbl = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.infoLbl = new System.Windows.Forms.Label();
            this.stateLbl = new System.Windows.Forms.Label();
            this.discoverBtn = new System.Windows.Forms.Button();
            this.closeBtn = new System.Windows.Forms.Button();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.rangeLbl);
            this.groupBox.Controls.Add(this.progressBar);
            this.groupBox.Controls.Add(this.infoLbl);
            this.groupBox.Controls.Add(this.stateLbl);
            this.groupBox.Location = new System.Drawing.Point(12, 12);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(376, 124);
            // 
            // rangeLbl
            // 
            this.rangeLbl.Location = new System.Drawing.Point(8, 20);
            this.rangeLbl.Name = "rangeLbl";
            this.rangeLbl.Size = new System.Drawing.Size(360, 20);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(8, 44);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(360, 20);
            // 
            // infoLbl
            // 
            this.infoLbl.Location = new System.Drawing.Point(8, 70);
            this.infoLbl.Name = "infoLbl";
            this.infoLbl.Size = new System.Drawing.Size(360, 20);
            // 
            // stateLbl
            // 
            this.stateLbl.Location = new System.Drawing.Point(8, 94);
            this.stateLbl.Name = "stateLbl";
            this.stateLbl.Size = new System.Drawing.Size(360, 20);
            // 
            // discoverBtn
            // 
            this.discoverBtn.Location = new System.Drawing.Point(188, 146);
            this.discoverBtn.Name = "discoverBtn";
            this.discoverBtn.Size = new System.Drawing.Size(96, 25);
            this.discoverBtn.Click += new System.EventHandler(this.discoverBtn_Click);
            // 
            // closeBtn
            // 
            this.closeBtn.Location = new System.Drawing.Point(292, 146);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(96, 25);
            this.closeBtn.Click += new System.EventHandler(this.closeBtn_Click);
            // 
            // DiscoverForm
            // 
            this.ClientSize = new System.Drawing.Size(400, 183);
            this.Controls.Add(this.groupBox);
            this.Controls.Add(this.discoverBtn);
            this.Controls.Add(this.closeBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiscoverForm";
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.DiscoverForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DiscoverForm_FormClosing);
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
