namespace Scanner.UC620
{
    partial class UCSettings620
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.ucSearchRF620 = new RFProfiler_UC.UCSearchRF620();
            this.sensorsList = new System.Windows.Forms.ListBox();
            this.contextSensors = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTipSensors = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.contextSensors.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.ucSearchRF620, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.sensorsList, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(204, 223);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // ucSearchRF620
            // 
            this.ucSearchRF620.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucSearchRF620.Location = new System.Drawing.Point(3, 3);
            this.ucSearchRF620.Name = "ucSearchRF620";
            this.ucSearchRF620.Size = new System.Drawing.Size(198, 44);
            this.ucSearchRF620.TabIndex = 0;
            this.ucSearchRF620.Load += new System.EventHandler(this.loadingSearch);
            // 
            // sensorsList
            // 
            this.sensorsList.ContextMenuStrip = this.contextSensors;
            this.sensorsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sensorsList.FormattingEnabled = true;
            this.sensorsList.Location = new System.Drawing.Point(3, 53);
            this.sensorsList.Name = "sensorsList";
            this.sensorsList.Size = new System.Drawing.Size(198, 160);
            this.sensorsList.TabIndex = 1;
            this.sensorsList.SelectedIndexChanged += new System.EventHandler(this.toolTipMaker);
            this.sensorsList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.sensorsList_MouseDown);
            // 
            // contextSensors
            // 
            this.contextSensors.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem});
            this.contextSensors.Name = "contextSensors";
            this.contextSensors.Size = new System.Drawing.Size(126, 26);
            this.contextSensors.Opening += new System.ComponentModel.CancelEventHandler(this.contextSensors_Opening);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.settingsToolStripMenuItem.Text = "Settings...";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // UCSettings620
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UCSettings620";
            this.Size = new System.Drawing.Size(204, 223);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.contextSensors.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private RFProfiler_UC.UCSearchRF620 ucSearchRF620;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ListBox sensorsList;
        private System.Windows.Forms.ContextMenuStrip contextSensors;
        private System.Windows.Forms.ToolStripMenuItem SettingsTool;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTipSensors;
    }
}
