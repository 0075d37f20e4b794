namespace LannoVel
{
    partial class SensorForm3
    {
        /// <summary>
        /// Создание элементов окна, их расположение и обработчики.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.lannoVelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tbRS = new System.Windows.Forms.TabPage();
            this.tbCAN = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.netAddrLbl = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.comPort = new System.Windows.Forms.ComboBox();
            this.baudRate = new System.Windows.Forms.ComboBox();
            this.comAddress = new System.Windows.Forms.TextBox();
            this.tbEthernet = new System.Windows.Forms.TabPage();
            this.tbAnalog = new System.Windows.Forms.TabPage();
            this.tlbCAN = new System.Windows.Forms.TableLayoutPanel();
            this.iIdent = new System.Windows.Forms.TextBox();
            this.eIdent = new System.Windows.Forms.TextBox();
            this.bRate = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.CANOnOff = new System.Windows.Forms.ComboBox();
            this.remInterface = new System.Windows.Forms.ComboBox();
            this.sIdent = new System.Windows.Forms.TextBox();
            this.tlbEthernet = new System.Windows.Forms.TableLayoutPanel();
            this.ipBoxIP = new IpBox.IpBox();
            this.ipBoxS = new IpBox.IpBox();
            this.ipBoxG = new IpBox.IpBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.intOnOff = new System.Windows.Forms.ComboBox();
            this.ipBoxD = new IpBox.IpBox();
            this.ipBox4 = new IpBox.IpBox();
            this.ipBox3 = new IpBox.IpBox();
            this.ipBox2 = new IpBox.IpBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.interfaceOnOff = new System.Windows.Forms.ComboBox();
            this.ipBox1 = new IpBox.IpBox();
            this.tlbAnalog = new System.Windows.Forms.TableLayoutPanel();
            this.wEnd = new System.Windows.Forms.TextBox();
            this.wControl = new System.Windows.Forms.ComboBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.outOnOff = new System.Windows.Forms.ComboBox();
            this.wBegin = new System.Windows.Forms.TextBox();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.averagedValLbl = new System.Windows.Forms.Label();
            this.averagedValNum = new System.Windows.Forms.TextBox();
            this.averageMethod = new System.Windows.Forms.ComboBox();
            this.label30 = new System.Windows.Forms.Label();
            this.lockRes = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.ALMode = new System.Windows.Forms.ComboBox();
            this.label32 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.sPeriodLbl = new System.Windows.Forms.Label();
            this.samplingPeriod = new System.Windows.Forms.TextBox();
            this.samplingMode = new System.Windows.Forms.ComboBox();
            this.label35 = new System.Windows.Forms.Label();
            this.integrationLimit = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.label37 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.tlbSensorData = new System.Windows.Forms.TableLayoutPanel();
            this.label39 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.deviceType = new System.Windows.Forms.Label();
            this.serialNum = new System.Windows.Forms.Label();
            this.baseDistance = new System.Windows.Forms.Label();
            this.measureRange = new System.Windows.Forms.Label();
            this.firmwareRelease = new System.Windows.Forms.Label();
            this.tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
            this.discoverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusLbl = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.currentMeasureLbl = new System.Windows.Forms.ToolStripStatusLabel();
            this.writeAllParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.writeToFlashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restoreFromFlashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.readAllParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.zedGraph = new ZedGraph.ZedGraphControl();
            this.setCapacity = new System.Windows.Forms.Button();
            this.capacityText = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            this.startMeasureThreadBtn = new System.Windows.Forms.Button();
            this.getSingleMeasureBtn = new System.Windows.Forms.Button();
            this.connectBtn = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.mainStreamCombo = new System.Windows.Forms.ComboBox();
            this.bImport = new System.Windows.Forms.Button();
            this.bExport = new System.Windows.Forms.Button();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel11 = new System.Windows.Forms.TableLayoutPanel();
            this.label34 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.minValLbl = new System.Windows.Forms.Label();
            this.MaxValLbl = new System.Windows.Forms.Label();
            this.ppValLbl = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.bInvert = new System.Windows.Forms.Button();
            this.label47 = new System.Windows.Forms.Label();
            this.averageValLbl = new System.Windows.Forms.Label();
            this.bStream = new System.Windows.Forms.Button();
            this.tableLayoutPanel12 = new System.Windows.Forms.TableLayoutPanel();
            this.label46 = new System.Windows.Forms.Label();
            this.label6_ = new System.Windows.Forms.Label();
            this.addCurrentSensorSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadFromCollectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridOnOff = new System.Windows.Forms.LinkLabel();
            this.currentPointZero = new System.Windows.Forms.Button();
            this.defaultZero = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.dCapacity = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.measureLbl = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.clearBtn = new System.Windows.Forms.Button();
            this.autoM = new System.Windows.Forms.LinkLabel();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutRF60xspToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.saveSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.writeSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flushSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.writeThreadDataToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.copyDataFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label48 = new System.Windows.Forms.ToolStripStatusLabel();
            this.measureCountLbl = new System.Windows.Forms.ToolStripStatusLabel();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.label49 = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.label51 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel13 = new System.Windows.Forms.TableLayoutPanel();
            this.button1 = new System.Windows.Forms.Button();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel14 = new System.Windows.Forms.TableLayoutPanel();
            this.label52 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.br2 = new System.Windows.Forms.ComboBox();
            this.ca2 = new System.Windows.Forms.TextBox();
            this.setComAddress = new System.Windows.Forms.Button();
            this.setBaudRate = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.checkEthernet = new System.Windows.Forms.CheckBox();
            this.textEthernet = new System.Windows.Forms.TextBox();
            this.label54 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.autoStream = new System.Windows.Forms.CheckBox();
            this.statusStrip.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tbRS.SuspendLayout();
            this.tbCAN.SuspendLayout();
            this.tbEthernet.SuspendLayout();
            this.tbAnalog.SuspendLayout();
            this.tlbCAN.SuspendLayout();
            this.tlbEthernet.SuspendLayout();
            this.tlbAnalog.SuspendLayout();
            this.groupBox.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.tlbSensorData.SuspendLayout();
            this.tableLayoutPanel9.SuspendLayout();
            this.tableLayoutPanel10.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.tableLayoutPanel8.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel11.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel12.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel13.SuspendLayout();
            this.tableLayoutPanel14.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.statusLbl, this.progressBar, this.currentMeasureLbl, this.label48, this.measureCountLbl });
            this.statusStrip.Name = "statusStrip";
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.lannoVelToolStripMenuItem, this.aboutToolStripMenuItem });
            this.menuStrip.Name = "menuStrip";
            // 
            // lannoVelToolStripMenuItem
            // 
            this.lannoVelToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.discoverToolStripMenuItem, this.toolStripSeparator1, this.readAllParametersToolStripMenuItem, this.writeAllParametersToolStripMenuItem, this.writeToFlashToolStripMenuItem, this.restoreFromFlashToolStripMenuItem, this.toolStripSeparator2, this.addCurrentSensorSettingsToolStripMenuItem, this.loadFromCollectionToolStripMenuItem, this.toolStripSeparator3, this.saveSettingsToolStripMenuItem, this.writeSettingsToolStripMenuItem, this.flushSettingsToolStripMenuItem, this.toolStripSeparator4, this.writeThreadDataToFileToolStripMenuItem, this.copyDataFileToolStripMenuItem, this.toolStripSeparator5, this.closeToolStripMenuItem });
            this.lannoVelToolStripMenuItem.Text = "File";
            this.lannoVelToolStripMenuItem.Name = "lannoVelToolStripMenuItem";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tbRS);
            this.tabControl.Controls.Add(this.tbCAN);
            this.tabControl.Controls.Add(this.tbEthernet);
            this.tabControl.Controls.Add(this.tbAnalog);
            this.tabControl.Location = new System.Drawing.Point(3, 25);
            this.tabControl.Size = new System.Drawing.Size(436, 196);
            this.tabControl.Name = "tabControl";
            // 
            // tbRS
            // 
            this.tbRS.Controls.Add(this.tableLayoutPanel7);
            this.tbRS.Padding = new System.Windows.Forms.Padding(3);
            this.tbRS.UseVisualStyleBackColor = true;
            this.tbRS.Name = "tbRS";
            // 
            // tbCAN
            // 
            this.tbCAN.Controls.Add(this.tlbCAN);
            this.tbCAN.Padding = new System.Windows.Forms.Padding(3);
            this.tbCAN.UseVisualStyleBackColor = true;
            this.tbCAN.Name = "tbCAN";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Name = "label2";
            // 
            // netAddrLbl
            // 
            this.netAddrLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.netAddrLbl.AutoSize = true;
            this.netAddrLbl.Text = "Addr";
            this.netAddrLbl.Name = "netAddrLbl";
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.label5.Text = "Baud rate";
            this.label5.Name = "label5";
            // 
            // comPort
            // 
            this.comPort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comPort.Name = "comPort";
            this.comPort.SelectedIndexChanged += new System.EventHandler(this.comPort_SelectedIndexChanged);
            this.comPort.MouseDown += new System.Windows.Forms.MouseEventHandler(this.comPort_MouseDown);
            // 
            // baudRate
            // 
            this.baudRate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.baudRate.Items.AddRange(new object[] { "2400", "4800", "9600", "14400", "19200", "38400", "57600", "115200", "230400", "460800", "921600" });
            this.baudRate.Name = "baudRate";
            this.baudRate.SelectedIndexChanged += new System.EventHandler(this.baudRate_SelectedIndexChanged);
            // 
            // comAddress
            // 
            this.comAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comAddress.Name = "comAddress";
            this.comAddress.TextChanged += new System.EventHandler(this.comAddress_TextChanged);
            // 
            // tbEthernet
            // 
            this.tbEthernet.Controls.Add(this.tlbEthernet);
            this.tbEthernet.Controls.Add(this.tableLayoutPanel9);
            this.tbEthernet.Padding = new System.Windows.Forms.Padding(3);
            this.tbEthernet.UseVisualStyleBackColor = true;
            this.tbEthernet.Name = "tbEthernet";
            // 
            // tbAnalog
            // 
            this.tbAnalog.Controls.Add(this.tlbAnalog);
            this.tbAnalog.Padding = new System.Windows.Forms.Padding(3);
            this.tbAnalog.UseVisualStyleBackColor = true;
            this.tbAnalog.Name = "tbAnalog";
            // 
            // tlbCAN
            // 
            this.tlbCAN.Controls.Add(this.label4, 0, 0);
            this.tlbCAN.Controls.Add(this.CANOnOff, 1, 0);
            this.tlbCAN.Controls.Add(this.label7, 0, 1);
            this.tlbCAN.Controls.Add(this.bRate, 1, 1);
            this.tlbCAN.Controls.Add(this.label8, 0, 2);
            this.tlbCAN.Controls.Add(this.sIdent, 1, 2);
            this.tlbCAN.Controls.Add(this.label9, 0, 3);
            this.tlbCAN.Controls.Add(this.eIdent, 1, 3);
            this.tlbCAN.Controls.Add(this.label10, 0, 4);
            this.tlbCAN.Controls.Add(this.iIdent, 1, 4);
            this.tlbCAN.Controls.Add(this.label11, 0, 5);
            this.tlbCAN.Controls.Add(this.remInterface, 1, 5);
            this.tlbCAN.ColumnCount = 2;
            this.tlbCAN.RowCount = 6;
            this.tlbCAN.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlbCAN.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tlbCAN.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tlbCAN.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbCAN.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbCAN.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbCAN.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbCAN.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbCAN.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbCAN.Name = "tlbCAN";
            // 
            // iIdent
            // 
            this.iIdent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.iIdent.Name = "iIdent";
            this.iIdent.TextChanged += new System.EventHandler(this.iIdent_TextChanged);
            // 
            // eIdent
            // 
            this.eIdent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eIdent.Name = "eIdent";
            this.eIdent.TextChanged += new System.EventHandler(this.eIdent_TextChanged);
            // 
            // bRate
            // 
            this.bRate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bRate.Name = "bRate";
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.label4.Name = "label4";
            // 
            // label7
            // 
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label7.AutoSize = true;
            this.label7.Name = "label7";
            // 
            // label8
            // 
            this.label8.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label8.AutoSize = true;
            this.label8.Name = "label8";
            // 
            // label9
            // 
            this.label9.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label9.AutoSize = true;
            this.label9.Name = "label9";
            // 
            // label10
            // 
            this.label10.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label10.AutoSize = true;
            this.label10.Name = "label10";
            // 
            // label11
            // 
            this.label11.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label11.AutoSize = true;
            this.label11.Name = "label11";
            // 
            // CANOnOff
            // 
            this.CANOnOff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CANOnOff.Name = "CANOnOff";
            // 
            // remInterface
            // 
            this.remInterface.Dock = System.Windows.Forms.DockStyle.Fill;
            this.remInterface.Name = "remInterface";
            // 
            // sIdent
            // 
            this.sIdent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sIdent.Name = "sIdent";
            this.sIdent.TextChanged += new System.EventHandler(this.sIdent_TextChanged);
            // 
            // tlbEthernet
            // 
            this.tlbEthernet.Controls.Add(this.label17, 0, 0);
            this.tlbEthernet.Controls.Add(this.ipBoxD, 1, 0);
            this.tlbEthernet.Controls.Add(this.label18, 0, 1);
            this.tlbEthernet.Controls.Add(this.ipBoxG, 1, 1);
            this.tlbEthernet.Controls.Add(this.label19, 0, 2);
            this.tlbEthernet.Controls.Add(this.ipBoxS, 1, 2);
            this.tlbEthernet.Controls.Add(this.label20, 0, 3);
            this.tlbEthernet.Controls.Add(this.ipBoxIP, 1, 3);
            this.tlbEthernet.Controls.Add(this.label21, 0, 4);
            this.tlbEthernet.Controls.Add(this.intOnOff, 1, 4);
            this.tlbEthernet.ColumnCount = 2;
            this.tlbEthernet.RowCount = 5;
            this.tlbEthernet.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlbEthernet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tlbEthernet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tlbEthernet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbEthernet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbEthernet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbEthernet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbEthernet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbEthernet.Height = 140;
            this.tlbEthernet.Name = "tlbEthernet";
            // 
            // ipBoxIP
            // 
            this.ipBoxIP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipBoxIP.Name = "ipBoxIP";
            // 
            // ipBoxS
            // 
            this.ipBoxS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipBoxS.Name = "ipBoxS";
            // 
            // ipBoxG
            // 
            this.ipBoxG.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipBoxG.Name = "ipBoxG";
            // 
            // label17
            // 
            this.label17.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label17.AutoSize = true;
            this.label17.Name = "label17";
            // 
            // label18
            // 
            this.label18.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label18.AutoSize = true;
            this.label18.Name = "label18";
            // 
            // label19
            // 
            this.label19.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label19.AutoSize = true;
            this.label19.Name = "label19";
            // 
            // label20
            // 
            this.label20.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label20.AutoSize = true;
            this.label20.Name = "label20";
            // 
            // label21
            // 
            this.label21.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label21.AutoSize = true;
            this.label21.Name = "label21";
            // 
            // intOnOff
            // 
            this.intOnOff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.intOnOff.Name = "intOnOff";
            // 
            // ipBoxD
            // 
            this.ipBoxD.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipBoxD.Name = "ipBoxD";
            // 
            // ipBox4
            // 
            this.ipBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipBox4.Name = "ipBox4";
            // 
            // ipBox3
            // 
            this.ipBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipBox3.Name = "ipBox3";
            // 
            // ipBox2
            // 
            this.ipBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipBox2.Name = "ipBox2";
            // 
            // label12
            // 
            this.label12.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label12.AutoSize = true;
            this.label12.Name = "label12";
            // 
            // label13
            // 
            this.label13.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label13.AutoSize = true;
            this.label13.Name = "label13";
            // 
            // label14
            // 
            this.label14.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label14.AutoSize = true;
            this.label14.Name = "label14";
            // 
            // label15
            // 
            this.label15.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label15.AutoSize = true;
            this.label15.Name = "label15";
            // 
            // label16
            // 
            this.label16.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label16.AutoSize = true;
            this.label16.Name = "label16";
            // 
            // interfaceOnOff
            // 
            this.interfaceOnOff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.interfaceOnOff.Name = "interfaceOnOff";
            // 
            // ipBox1
            // 
            this.ipBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ipBox1.Name = "ipBox1";
            // 
            // tlbAnalog
            // 
            this.tlbAnalog.Controls.Add(this.label22, 0, 0);
            this.tlbAnalog.Controls.Add(this.outOnOff, 1, 0);
            this.tlbAnalog.Controls.Add(this.label23, 0, 1);
            this.tlbAnalog.Controls.Add(this.wControl, 1, 1);
            this.tlbAnalog.Controls.Add(this.label24, 0, 2);
            this.tlbAnalog.Controls.Add(this.wBegin, 1, 2);
            this.tlbAnalog.Controls.Add(this.label25, 0, 3);
            this.tlbAnalog.Controls.Add(this.wEnd, 1, 3);
            this.tlbAnalog.ColumnCount = 2;
            this.tlbAnalog.RowCount = 4;
            this.tlbAnalog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlbAnalog.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tlbAnalog.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tlbAnalog.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbAnalog.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbAnalog.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbAnalog.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlbAnalog.Name = "tlbAnalog";
            // 
            // wEnd
            // 
            this.wEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wEnd.Name = "wEnd";
            this.wEnd.TextChanged += new System.EventHandler(this.wEnd_TextChanged);
            // 
            // wControl
            // 
            this.wControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wControl.Name = "wControl";
            // 
            // label22
            // 
            this.label22.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label22.AutoSize = true;
            this.label22.Name = "label22";
            // 
            // label23
            // 
            this.label23.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label23.AutoSize = true;
            this.label23.Name = "label23";
            // 
            // label24
            // 
            this.label24.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label24.AutoSize = true;
            this.label24.Name = "label24";
            // 
            // label25
            // 
            this.label25.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label25.AutoSize = true;
            this.label25.Name = "label25";
            // 
            // outOnOff
            // 
            this.outOnOff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outOnOff.Name = "outOnOff";
            // 
            // wBegin
            // 
            this.wBegin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wBegin.Name = "wBegin";
            this.wBegin.TextChanged += new System.EventHandler(this.wBegin_TextChanged);
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.tableLayoutPanel10);
            this.groupBox.Location = new System.Drawing.Point(3, 279);
            this.groupBox.Size = new System.Drawing.Size(436, 244);
            this.groupBox.Name = "groupBox";
            // 
            // label26
            // 
            this.label26.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label26.AutoSize = true;
            this.label26.Name = "label26";
            // 
            // label27
            // 
            this.label27.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label27.AutoSize = true;
            this.label27.Name = "label27";
            // 
            // label28
            // 
            this.label28.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label28.AutoSize = true;
            this.label28.Name = "label28";
            // 
            // averagedValLbl
            // 
            this.averagedValLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.averagedValLbl.AutoSize = true;
            this.averagedValLbl.Name = "averagedValLbl";
            // 
            // averagedValNum
            // 
            this.averagedValNum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.averagedValNum.Name = "averagedValNum";
            this.averagedValNum.TextChanged += new System.EventHandler(this.averagedValNum_TextChanged);
            // 
            // averageMethod
            // 
            this.averageMethod.Dock = System.Windows.Forms.DockStyle.Fill;
            this.averageMethod.Name = "averageMethod";
            this.averageMethod.SelectedIndexChanged += new System.EventHandler(this.averageMethod_SelectedIndexChanged);
            // 
            // label30
            // 
            this.label30.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label30.AutoSize = true;
            this.label30.Name = "label30";
            // 
            // lockRes
            // 
            this.lockRes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lockRes.Name = "lockRes";
            this.lockRes.TextChanged += new System.EventHandler(this.lockRes_TextChanged);
            // 
            // label31
            // 
            this.label31.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label31.AutoSize = true;
            this.label31.Name = "label31";
            // 
            // ALMode
            // 
            this.ALMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ALMode.Name = "ALMode";
            this.ALMode.SelectedIndexChanged += new System.EventHandler(this.ALMode_SelectedIndexChanged);
            // 
            // label32
            // 
            this.label32.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label32.AutoSize = true;
            this.label32.Name = "label32";
            // 
            // label33
            // 
            this.label33.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label33.AutoSize = true;
            this.label33.Name = "label33";
            // 
            // sPeriodLbl
            // 
            this.sPeriodLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.sPeriodLbl.AutoSize = true;
            this.sPeriodLbl.Name = "sPeriodLbl";
            // 
            // samplingPeriod
            // 
            this.samplingPeriod.Dock = System.Windows.Forms.DockStyle.Fill;
            this.samplingPeriod.Name = "samplingPeriod";
            this.samplingPeriod.TextChanged += new System.EventHandler(this.samplingPeriod_TextChanged);
            // 
            // samplingMode
            // 
            this.samplingMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.samplingMode.Name = "samplingMode";
            this.samplingMode.SelectedIndexChanged += new System.EventHandler(this.samplingMode_SelectedIndexChanged);
            // 
            // label35
            // 
            this.label35.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label35.AutoSize = true;
            this.label35.Name = "label35";
            // 
            // integrationLimit
            // 
            this.integrationLimit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.integrationLimit.Name = "integrationLimit";
            this.integrationLimit.TextChanged += new System.EventHandler(this.integrationLimit_TextChanged);
            // 
            // label36
            // 
            this.label36.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label36.AutoSize = true;
            this.label36.Name = "label36";
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.comPort, 1, 0);
            this.tableLayoutPanel7.Controls.Add(this.label5, 0, 1);
            this.tableLayoutPanel7.Controls.Add(this.baudRate, 1, 1);
            this.tableLayoutPanel7.Controls.Add(this.netAddrLbl, 0, 2);
            this.tableLayoutPanel7.Controls.Add(this.comAddress, 1, 2);
            this.tableLayoutPanel7.Controls.Add(this.label29, 0, 3);
            this.tableLayoutPanel7.Controls.Add(this.mainStreamCombo, 1, 3);
            this.tableLayoutPanel7.Controls.Add(this.label37, 0, 4);
            this.tableLayoutPanel7.Controls.Add(this.label38, 1, 4);
            this.tableLayoutPanel7.ColumnCount = 2;
            this.tableLayoutPanel7.RowCount = 5;
            this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            // 
            // label37
            // 
            this.label37.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label37.AutoSize = true;
            this.label37.Name = "label37";
            // 
            // label38
            // 
            this.label38.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label38.AutoSize = true;
            this.label38.Name = "label38";
            // 
            // tlbSensorData
            // 
            this.tlbSensorData.Controls.Add(this.label39, 0, 0);
            this.tlbSensorData.Controls.Add(this.deviceType, 1, 0);
            this.tlbSensorData.Controls.Add(this.label40, 0, 1);
            this.tlbSensorData.Controls.Add(this.serialNum, 1, 1);
            this.tlbSensorData.Controls.Add(this.label41, 0, 2);
            this.tlbSensorData.Controls.Add(this.baseDistance, 1, 2);
            this.tlbSensorData.Controls.Add(this.label42, 0, 3);
            this.tlbSensorData.Controls.Add(this.measureRange, 1, 3);
            this.tlbSensorData.Controls.Add(this.label43, 0, 4);
            this.tlbSensorData.Controls.Add(this.firmwareRelease, 1, 4);
            this.tlbSensorData.Location = new System.Drawing.Point(3, 527);
            this.tlbSensorData.Size = new System.Drawing.Size(436, 120);
            this.tlbSensorData.ColumnCount = 2;
            this.tlbSensorData.RowCount = 5;
            this.tlbSensorData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tlbSensorData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tlbSensorData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tlbSensorData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tlbSensorData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tlbSensorData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tlbSensorData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tlbSensorData.Name = "tlbSensorData";
            // 
            // label39
            // 
            this.label39.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label39.AutoSize = true;
            this.label39.Name = "label39";
            // 
            // label40
            // 
            this.label40.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label40.AutoSize = true;
            this.label40.Name = "label40";
            // 
            // label41
            // 
            this.label41.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label41.AutoSize = true;
            this.label41.Name = "label41";
            // 
            // label42
            // 
            this.label42.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label42.AutoSize = true;
            this.label42.Name = "label42";
            // 
            // label43
            // 
            this.label43.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label43.AutoSize = true;
            this.label43.Name = "label43";
            // 
            // deviceType
            // 
            this.deviceType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.deviceType.AutoSize = true;
            this.deviceType.Name = "deviceType";
            // 
            // serialNum
            // 
            this.serialNum.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.serialNum.AutoSize = true;
            this.serialNum.Name = "serialNum";
            // 
            // baseDistance
            // 
            this.baseDistance.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.baseDistance.AutoSize = true;
            this.baseDistance.Name = "baseDistance";
            // 
            // measureRange
            // 
            this.measureRange.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.measureRange.AutoSize = true;
            this.measureRange.Name = "measureRange";
            // 
            // firmwareRelease
            // 
            this.firmwareRelease.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.firmwareRelease.AutoSize = true;
            this.firmwareRelease.Name = "firmwareRelease";
            // 
            // tableLayoutPanel9
            // 
            this.tableLayoutPanel9.Controls.Add(this.label12, 0, 0);
            this.tableLayoutPanel9.Controls.Add(this.ipBox1, 1, 0);
            this.tableLayoutPanel9.Controls.Add(this.label13, 0, 1);
            this.tableLayoutPanel9.Controls.Add(this.ipBox2, 1, 1);
            this.tableLayoutPanel9.Controls.Add(this.label14, 0, 2);
            this.tableLayoutPanel9.Controls.Add(this.ipBox3, 1, 2);
            this.tableLayoutPanel9.Controls.Add(this.label15, 0, 3);
            this.tableLayoutPanel9.Controls.Add(this.ipBox4, 1, 3);
            this.tableLayoutPanel9.Controls.Add(this.label16, 0, 4);
            this.tableLayoutPanel9.Controls.Add(this.interfaceOnOff, 1, 4);
            this.tableLayoutPanel9.ColumnCount = 2;
            this.tableLayoutPanel9.RowCount = 5;
            this.tableLayoutPanel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel9.Visible = false;
            this.tableLayoutPanel9.Name = "tableLayoutPanel9";
            // 
            // tableLayoutPanel10
            // 
            this.tableLayoutPanel10.Controls.Add(this.label35, 0, 0);
            this.tableLayoutPanel10.Controls.Add(this.samplingMode, 1, 0);
            this.tableLayoutPanel10.Controls.Add(this.label26, 0, 1);
            this.tableLayoutPanel10.Controls.Add(this.samplingPeriod, 1, 1);
            this.tableLayoutPanel10.Controls.Add(this.sPeriodLbl, 2, 1);
            this.tableLayoutPanel10.Controls.Add(this.label36, 0, 2);
            this.tableLayoutPanel10.Controls.Add(this.integrationLimit, 1, 2);
            this.tableLayoutPanel10.Controls.Add(this.label27, 2, 2);
            this.tableLayoutPanel10.Controls.Add(this.label30, 0, 3);
            this.tableLayoutPanel10.Controls.Add(this.averageMethod, 1, 3);
            this.tableLayoutPanel10.Controls.Add(this.label28, 0, 4);
            this.tableLayoutPanel10.Controls.Add(this.averagedValNum, 1, 4);
            this.tableLayoutPanel10.Controls.Add(this.averagedValLbl, 2, 4);
            this.tableLayoutPanel10.Controls.Add(this.label31, 0, 5);
            this.tableLayoutPanel10.Controls.Add(this.lockRes, 1, 5);
            this.tableLayoutPanel10.Controls.Add(this.label32, 0, 6);
            this.tableLayoutPanel10.Controls.Add(this.ALMode, 1, 6);
            this.tableLayoutPanel10.Controls.Add(this.label33, 0, 7);
            this.tableLayoutPanel10.Controls.Add(this.currentPointZero, 1, 7);
            this.tableLayoutPanel10.Controls.Add(this.defaultZero, 2, 7);
            this.tableLayoutPanel10.ColumnCount = 3;
            this.tableLayoutPanel10.RowCount = 8;
            this.tableLayoutPanel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel10.Name = "tableLayoutPanel10";
            // 
            // discoverToolStripMenuItem
            // 
            this.discoverToolStripMenuItem.Name = "discoverToolStripMenuItem";
            this.discoverToolStripMenuItem.Click += new System.EventHandler(this.discoverToolStripMenuItem_Click);
            // 
            // statusLbl
            // 
            this.statusLbl.Name = "statusLbl";
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            // 
            // currentMeasureLbl
            // 
            this.currentMeasureLbl.Spring = true;
            this.currentMeasureLbl.Name = "currentMeasureLbl";
            // 
            // writeAllParametersToolStripMenuItem
            // 
            this.writeAllParametersToolStripMenuItem.Name = "writeAllParametersToolStripMenuItem";
            this.writeAllParametersToolStripMenuItem.Click += new System.EventHandler(this.writeAllParametersToolStripMenuItem_Click);
            // 
            // writeToFlashToolStripMenuItem
            // 
            this.writeToFlashToolStripMenuItem.Name = "writeToFlashToolStripMenuItem";
            this.writeToFlashToolStripMenuItem.Click += new System.EventHandler(this.writeToFlashToolStripMenuItem_Click);
            // 
            // restoreFromFlashToolStripMenuItem
            // 
            this.restoreFromFlashToolStripMenuItem.Name = "restoreFromFlashToolStripMenuItem";
            this.restoreFromFlashToolStripMenuItem.Click += new System.EventHandler(this.restoreFromFlashToolStripMenuItem_Click);
            // 
            // readAllParametersToolStripMenuItem
            // 
            this.readAllParametersToolStripMenuItem.Name = "readAllParametersToolStripMenuItem";
            this.readAllParametersToolStripMenuItem.Click += new System.EventHandler(this.readAllParametersToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel6, 1, 0);
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 460F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // zedGraph
            // 
            this.zedGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraph.Name = "zedGraph";
            // 
            // setCapacity
            // 
            this.setCapacity.Dock = System.Windows.Forms.DockStyle.Fill;
            this.setCapacity.Name = "setCapacity";
            this.setCapacity.Click += new System.EventHandler(this.setCapacity_Click);
            // 
            // capacityText
            // 
            this.capacityText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.capacityText.Name = "capacityText";
            this.capacityText.TextChanged += new System.EventHandler(this.capacityText_TextChanged);
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.Controls.Add(this.zedGraph, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.tableLayoutPanel5, 0, 1);
            this.tableLayoutPanel6.Controls.Add(this.tableLayoutPanel12, 0, 2);
            this.tableLayoutPanel6.ColumnCount = 1;
            this.tableLayoutPanel6.RowCount = 3;
            this.tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // tableLayoutPanel8
            // 
            this.tableLayoutPanel8.Controls.Add(this.connectBtn, 0, 0);
            this.tableLayoutPanel8.Controls.Add(this.getSingleMeasureBtn, 1, 0);
            this.tableLayoutPanel8.Controls.Add(this.startMeasureThreadBtn, 2, 0);
            this.tableLayoutPanel8.Location = new System.Drawing.Point(3, 705);
            this.tableLayoutPanel8.Size = new System.Drawing.Size(436, 34);
            this.tableLayoutPanel8.ColumnCount = 3;
            this.tableLayoutPanel8.RowCount = 1;
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34F));
            this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            // 
            // startMeasureThreadBtn
            // 
            this.startMeasureThreadBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.startMeasureThreadBtn.Name = "startMeasureThreadBtn";
            this.startMeasureThreadBtn.Click += new System.EventHandler(this.startMeasureThreadBtn_Click);
            // 
            // getSingleMeasureBtn
            // 
            this.getSingleMeasureBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.getSingleMeasureBtn.Name = "getSingleMeasureBtn";
            this.getSingleMeasureBtn.Click += new System.EventHandler(this.getSingleMeasureBtn_Click);
            // 
            // connectBtn
            // 
            this.connectBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connectBtn.Name = "connectBtn";
            this.connectBtn.Click += new System.EventHandler(this.connectBtn_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 3);
            this.label3.Size = new System.Drawing.Size(436, 18);
            this.label3.Name = "label3";
            // 
            // label29
            // 
            this.label29.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label29.AutoSize = true;
            this.label29.Name = "label29";
            // 
            // mainStreamCombo
            // 
            this.mainStreamCombo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainStreamCombo.Name = "mainStreamCombo";
            // 
            // bImport
            // 
            this.bImport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bImport.Name = "bImport";
            this.bImport.Click += new System.EventHandler(this.bImport_Click);
            // 
            // bExport
            // 
            this.bExport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bExport.Name = "bExport";
            this.bExport.Click += new System.EventHandler(this.bExport_Click);
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.Controls.Add(this.setCapacity, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.capacityText, 1, 0);
            this.tableLayoutPanel5.Controls.Add(this.clearBtn, 2, 0);
            this.tableLayoutPanel5.Controls.Add(this.label6, 3, 0);
            this.tableLayoutPanel5.Controls.Add(this.dCapacity, 4, 0);
            this.tableLayoutPanel5.Controls.Add(this.checkBox1, 5, 0);
            this.tableLayoutPanel5.Controls.Add(this.checkBox2, 6, 0);
            this.tableLayoutPanel5.Controls.Add(this.checkBox3, 7, 0);
            this.tableLayoutPanel5.Controls.Add(this.bImport, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.bExport, 1, 1);
            this.tableLayoutPanel5.Controls.Add(this.bInvert, 2, 1);
            this.tableLayoutPanel5.Controls.Add(this.bStream, 3, 1);
            this.tableLayoutPanel5.Controls.Add(this.autoM, 4, 1);
            this.tableLayoutPanel5.Controls.Add(this.gridOnOff, 5, 1);
            this.tableLayoutPanel5.ColumnCount = 8;
            this.tableLayoutPanel5.RowCount = 2;
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel11);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Name = "groupBox1";
            // 
            // tableLayoutPanel11
            // 
            this.tableLayoutPanel11.Controls.Add(this.label34, 0, 0);
            this.tableLayoutPanel11.Controls.Add(this.minValLbl, 1, 0);
            this.tableLayoutPanel11.Controls.Add(this.label44, 0, 1);
            this.tableLayoutPanel11.Controls.Add(this.MaxValLbl, 1, 1);
            this.tableLayoutPanel11.Controls.Add(this.label45, 0, 2);
            this.tableLayoutPanel11.Controls.Add(this.ppValLbl, 1, 2);
            this.tableLayoutPanel11.Controls.Add(this.label47, 0, 3);
            this.tableLayoutPanel11.Controls.Add(this.averageValLbl, 1, 3);
            this.tableLayoutPanel11.ColumnCount = 2;
            this.tableLayoutPanel11.RowCount = 4;
            this.tableLayoutPanel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel11.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel11.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel11.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel11.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel11.Name = "tableLayoutPanel11";
            // 
            // label34
            // 
            this.label34.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label34.AutoSize = true;
            this.label34.Name = "label34";
            // 
            // label44
            // 
            this.label44.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label44.AutoSize = true;
            this.label44.Name = "label44";
            // 
            // label45
            // 
            this.label45.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label45.AutoSize = true;
            this.label45.Name = "label45";
            // 
            // minValLbl
            // 
            this.minValLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.minValLbl.AutoSize = true;
            this.minValLbl.Name = "minValLbl";
            // 
            // MaxValLbl
            // 
            this.MaxValLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.MaxValLbl.AutoSize = true;
            this.MaxValLbl.Name = "MaxValLbl";
            // 
            // ppValLbl
            // 
            this.ppValLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ppValLbl.AutoSize = true;
            this.ppValLbl.Name = "ppValLbl";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.measureLbl);
            this.groupBox2.Controls.Add(this.label6_);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Name = "groupBox2";
            // 
            // bInvert
            // 
            this.bInvert.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bInvert.Name = "bInvert";
            this.bInvert.Click += new System.EventHandler(this.bInvert_Click);
            // 
            // label47
            // 
            this.label47.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label47.AutoSize = true;
            this.label47.Name = "label47";
            // 
            // averageValLbl
            // 
            this.averageValLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.averageValLbl.AutoSize = true;
            this.averageValLbl.Name = "averageValLbl";
            // 
            // bStream
            // 
            this.bStream.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bStream.Text = "Stream view";
            this.bStream.Name = "bStream";
            this.bStream.Click += new System.EventHandler(this.bStream_Click);
            // 
            // tableLayoutPanel12
            // 
            this.tableLayoutPanel12.Controls.Add(this.groupBox2, 0, 0);
            this.tableLayoutPanel12.Controls.Add(this.groupBox1, 1, 0);
            this.tableLayoutPanel12.Controls.Add(this.label46, 2, 0);
            this.tableLayoutPanel12.ColumnCount = 3;
            this.tableLayoutPanel12.RowCount = 1;
            this.tableLayoutPanel12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel12.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel12.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel12.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel12.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel12.Name = "tableLayoutPanel12";
            // 
            // label46
            // 
            this.label46.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label46.Name = "label46";
            // 
            // label6_
            // 
            this.label6_.Location = new System.Drawing.Point(8, 88);
            this.label6_.Size = new System.Drawing.Size(260, 18);
            this.label6_.Name = "label6_";
            // 
            // addCurrentSensorSettingsToolStripMenuItem
            // 
            this.addCurrentSensorSettingsToolStripMenuItem.Name = "addCurrentSensorSettingsToolStripMenuItem";
            this.addCurrentSensorSettingsToolStripMenuItem.Click += new System.EventHandler(this.addCurrentSensorSettingsToolStripMenuItem_Click);
            // 
            // loadFromCollectionToolStripMenuItem
            // 
            this.loadFromCollectionToolStripMenuItem.Name = "loadFromCollectionToolStripMenuItem";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.deleteItem });
            this.contextMenuStrip.Name = "contextMenuStrip";
            // 
            // deleteItem
            // 
            this.deleteItem.Text = "Delete";
            this.deleteItem.Name = "deleteItem";
            // 
            // gridOnOff
            // 
            this.gridOnOff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridOnOff.Text = "Grid";
            this.gridOnOff.Name = "gridOnOff";
            this.gridOnOff.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.gridOnOff_LinkClicked);
            // 
            // currentPointZero
            // 
            this.currentPointZero.Dock = System.Windows.Forms.DockStyle.Fill;
            this.currentPointZero.Text = "Current";
            this.currentPointZero.Name = "currentPointZero";
            this.currentPointZero.Click += new System.EventHandler(this.currentPointZero_Click);
            // 
            // defaultZero
            // 
            this.defaultZero.Dock = System.Windows.Forms.DockStyle.Fill;
            this.defaultZero.Text = "Default";
            this.defaultZero.Name = "defaultZero";
            this.defaultZero.Click += new System.EventHandler(this.defaultZero_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 18);
            this.label1.Size = new System.Drawing.Size(200, 18);
            this.label1.Name = "label1";
            // 
            // dCapacity
            // 
            this.dCapacity.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dCapacity.Items.AddRange(new object[] { "2", "3", "4", "5" });
            this.dCapacity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dCapacity.Name = "dCapacity";
            this.dCapacity.SelectedIndexChanged += new System.EventHandler(this.dCapacity_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.tabControl);
            // br2 и ca2 лежат поверх groupBox4, но не в нём: без датчика groupBox4 выключен,
            // а скорость и адрес для подключения выбирают именно тогда
            this.panel1.Controls.Add(this.br2);
            this.panel1.Controls.Add(this.ca2);
            this.panel1.Controls.Add(this.groupBox4);
            this.panel1.Controls.Add(this.groupBox);
            this.panel1.Controls.Add(this.tlbSensorData);
            this.panel1.Controls.Add(this.groupBox5);
            this.panel1.Controls.Add(this.groupBox6);
            this.panel1.Controls.Add(this.tableLayoutPanel8);
            this.panel1.Controls.Add(this.groupBox3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.AutoScroll = true;
            this.panel1.Name = "panel1";
            // 
            // measureLbl
            // 
            this.measureLbl.Location = new System.Drawing.Point(8, 40);
            this.measureLbl.Size = new System.Drawing.Size(260, 40);
            this.measureLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold);
            this.measureLbl.Text = "-";
            this.measureLbl.Name = "measureLbl";
            this.measureLbl.TextChanged += new System.EventHandler(this.measureLbl_TextChanged);
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label6.AutoSize = true;
            this.label6.Text = "Digits";
            this.label6.Name = "label6";
            // 
            // clearBtn
            // 
            this.clearBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clearBtn.Name = "clearBtn";
            this.clearBtn.Click += new System.EventHandler(this.clearBtn_Click);
            // 
            // autoM
            // 
            this.autoM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.autoM.Text = "Auto scale";
            this.autoM.Name = "autoM";
            this.autoM.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.autoM_LinkClicked);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.aboutRF60xspToolStripMenuItem, this.toolStripMenuItem1 });
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            // 
            // aboutRF60xspToolStripMenuItem
            // 
            this.aboutRF60xspToolStripMenuItem.Name = "aboutRF60xspToolStripMenuItem";
            this.aboutRF60xspToolStripMenuItem.Click += new System.EventHandler(this.aboutRF60xspToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // saveSettingsToolStripMenuItem
            // 
            this.saveSettingsToolStripMenuItem.Name = "saveSettingsToolStripMenuItem";
            this.saveSettingsToolStripMenuItem.Click += new System.EventHandler(this.saveSettingsToolStripMenuItem_Click);
            // 
            // writeSettingsToolStripMenuItem
            // 
            this.writeSettingsToolStripMenuItem.Name = "writeSettingsToolStripMenuItem";
            // 
            // flushSettingsToolStripMenuItem
            // 
            this.flushSettingsToolStripMenuItem.Name = "flushSettingsToolStripMenuItem";
            // 
            // writeThreadDataToFileToolStripMenuItem
            // 
            this.writeThreadDataToFileToolStripMenuItem.CheckOnClick = true;
            this.writeThreadDataToFileToolStripMenuItem.Name = "writeThreadDataToFileToolStripMenuItem";
            this.writeThreadDataToFileToolStripMenuItem.Click += new System.EventHandler(this.writeThreadDataToFileToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // copyDataFileToolStripMenuItem
            // 
            this.copyDataFileToolStripMenuItem.Name = "copyDataFileToolStripMenuItem";
            this.copyDataFileToolStripMenuItem.Click += new System.EventHandler(this.copyDataFileToolStripMenuItem_Click);
            // 
            // label48
            // 
            this.label48.Name = "label48";
            // 
            // measureCountLbl
            // 
            this.measureCountLbl.Name = "measureCountLbl";
            // 
            // checkBox3
            // 
            this.checkBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox3_CheckedChanged);
            // 
            // checkBox2
            // 
            this.checkBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBox2.Checked = true;
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // checkBox1
            // 
            this.checkBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBox1.Checked = true;
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.Controls.Add(this.label49, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.label50, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.label51, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.comboBox1, 1, 1);
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // label49
            // 
            this.label49.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label49.AutoSize = true;
            this.label49.Name = "label49";
            // 
            // label50
            // 
            this.label50.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label50.AutoSize = true;
            this.label50.Name = "label50";
            // 
            // label51
            // 
            this.label51.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label51.AutoSize = true;
            this.label51.Name = "label51";
            // 
            // comboBox1
            // 
            this.comboBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBox1.Name = "comboBox1";
            // 
            // tableLayoutPanel13
            // 
            this.tableLayoutPanel13.Controls.Add(this.button1, 0, 0);
            this.tableLayoutPanel13.Controls.Add(this.comboBox2, 1, 0);
            this.tableLayoutPanel13.ColumnCount = 2;
            this.tableLayoutPanel13.RowCount = 1;
            this.tableLayoutPanel13.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel13.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel13.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel13.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel13.Name = "tableLayoutPanel13";
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button1.Name = "button1";
            // 
            // comboBox2
            // 
            this.comboBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBox2.Name = "comboBox2";
            // 
            // tableLayoutPanel14
            // 
            this.tableLayoutPanel14.Controls.Add(this.label52, 0, 0);
            this.tableLayoutPanel14.Controls.Add(this.label53, 1, 0);
            this.tableLayoutPanel14.ColumnCount = 2;
            this.tableLayoutPanel14.RowCount = 1;
            this.tableLayoutPanel14.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel14.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel14.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel14.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel14.Name = "tableLayoutPanel14";
            // 
            // label52
            // 
            this.label52.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label52.AutoSize = true;
            this.label52.Name = "label52";
            // 
            // label53
            // 
            this.label53.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label53.AutoSize = true;
            this.label53.Name = "label53";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tableLayoutPanel3);
            this.groupBox3.Controls.Add(this.tableLayoutPanel13);
            this.groupBox3.Controls.Add(this.tableLayoutPanel14);
            this.groupBox3.Location = new System.Drawing.Point(3, 743);
            this.groupBox3.Size = new System.Drawing.Size(436, 100);
            this.groupBox3.Visible = false;
            this.groupBox3.Name = "groupBox3";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.setBaudRate);
            this.groupBox4.Controls.Add(this.setComAddress);
            this.groupBox4.Location = new System.Drawing.Point(3, 225);
            this.groupBox4.Size = new System.Drawing.Size(436, 50);
            this.groupBox4.Name = "groupBox4";
            // 
            // br2
            // 
            this.br2.Location = new System.Drawing.Point(11, 243);
            this.br2.Size = new System.Drawing.Size(110, 23);
            this.br2.Items.AddRange(new object[] { "2400", "4800", "9600", "14400", "19200", "38400", "57600", "115200", "230400", "460800", "921600" });
            this.br2.Name = "br2";
            this.br2.SelectedIndexChanged += new System.EventHandler(this.br2_SelectedIndexChanged);
            // 
            // ca2
            // 
            this.ca2.Location = new System.Drawing.Point(235, 243);
            this.ca2.Size = new System.Drawing.Size(90, 23);
            this.ca2.Name = "ca2";
            this.ca2.TextChanged += new System.EventHandler(this.ca2_TextChanged);
            // 
            // setComAddress
            // 
            this.setComAddress.Location = new System.Drawing.Point(326, 18);
            this.setComAddress.Size = new System.Drawing.Size(100, 23);
            this.setComAddress.Text = "Set";
            this.setComAddress.Name = "setComAddress";
            this.setComAddress.Click += new System.EventHandler(this.setComAddress_Click);
            // 
            // setBaudRate
            // 
            this.setBaudRate.Location = new System.Drawing.Point(122, 18);
            this.setBaudRate.Size = new System.Drawing.Size(100, 23);
            this.setBaudRate.Text = "Set";
            this.setBaudRate.Name = "setBaudRate";
            this.setBaudRate.Click += new System.EventHandler(this.setBaudRate_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.checkEthernet);
            this.groupBox5.Controls.Add(this.label54);
            this.groupBox5.Controls.Add(this.textEthernet);
            this.groupBox5.Location = new System.Drawing.Point(3, 651);
            this.groupBox5.Size = new System.Drawing.Size(216, 50);
            this.groupBox5.Text = "Ethernet";
            this.groupBox5.Name = "groupBox5";
            // 
            // checkEthernet
            // 
            this.checkEthernet.Location = new System.Drawing.Point(8, 18);
            this.checkEthernet.Size = new System.Drawing.Size(80, 23);
            this.checkEthernet.Text = "UDP";
            this.checkEthernet.Name = "checkEthernet";
            this.checkEthernet.CheckedChanged += new System.EventHandler(this.checkEthernet_CheckedChanged);
            // 
            // textEthernet
            // 
            this.textEthernet.Location = new System.Drawing.Point(146, 18);
            this.textEthernet.Size = new System.Drawing.Size(60, 23);
            this.textEthernet.Name = "textEthernet";
            this.textEthernet.TextChanged += new System.EventHandler(this.textEthernet_TextChanged);
            // 
            // label54
            // 
            this.label54.Location = new System.Drawing.Point(92, 18);
            this.label54.Size = new System.Drawing.Size(50, 23);
            this.label54.Text = "ID";
            this.label54.Name = "label54";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.autoStream);
            this.groupBox6.Location = new System.Drawing.Point(223, 651);
            this.groupBox6.Size = new System.Drawing.Size(216, 50);
            this.groupBox6.Text = "Stream";
            this.groupBox6.Name = "groupBox6";
            // 
            // autoStream
            // 
            this.autoStream.Location = new System.Drawing.Point(8, 18);
            this.autoStream.Size = new System.Drawing.Size(200, 23);
            this.autoStream.Name = "autoStream";
            // 
            // SensorForm3
            // 
            this.ClientSize = new System.Drawing.Size(1180, 800);
            this.Controls.Add(this.tableLayoutPanel4);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "SensorForm3";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SensorForm3_FormClosed);
            this.Move += new System.EventHandler(this.SensorForm3_Move);
            this.Resize += new System.EventHandler(this.SensorForm3_Resize);
            this.MaximizedBoundsChanged += new System.EventHandler(this.SensorForm3_MaximizedBoundsChanged);
            this.RegionChanged += new System.EventHandler(this.SensorForm3_RegionChanged);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tableLayoutPanel14.ResumeLayout(false);
            this.tableLayoutPanel14.PerformLayout();
            this.tableLayoutPanel13.ResumeLayout(false);
            this.tableLayoutPanel13.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.contextMenuStrip.PerformLayout();
            this.tableLayoutPanel12.ResumeLayout(false);
            this.tableLayoutPanel12.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tableLayoutPanel11.ResumeLayout(false);
            this.tableLayoutPanel11.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPanel8.ResumeLayout(false);
            this.tableLayoutPanel8.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel10.ResumeLayout(false);
            this.tableLayoutPanel10.PerformLayout();
            this.tableLayoutPanel9.ResumeLayout(false);
            this.tableLayoutPanel9.PerformLayout();
            this.tlbSensorData.ResumeLayout(false);
            this.tlbSensorData.PerformLayout();
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.tlbAnalog.ResumeLayout(false);
            this.tlbAnalog.PerformLayout();
            this.tlbEthernet.ResumeLayout(false);
            this.tlbEthernet.PerformLayout();
            this.tlbCAN.ResumeLayout(false);
            this.tlbCAN.PerformLayout();
            this.tbAnalog.ResumeLayout(false);
            this.tbAnalog.PerformLayout();
            this.tbEthernet.ResumeLayout(false);
            this.tbEthernet.PerformLayout();
            this.tbCAN.ResumeLayout(false);
            this.tbCAN.PerformLayout();
            this.tbRS.ResumeLayout(false);
            this.tbRS.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabControl.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
