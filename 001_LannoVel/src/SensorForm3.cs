/*
 * Declares one part of the partial class SensorForm3, a Windows Forms window: the fields for its
 * controls, a few working values, and a Dispose override that releases the component container.
 * The controls include a menu strip, a status strip, a tab control with pages named for RS, CAN,
 * Ethernet and Analog settings, combo boxes, text boxes, IP entry boxes of type IpBox.IpBox, and a
 * ZedGraph chart. Label is aliased to the Windows Forms type so it does not clash with ZedGraph's
 * own Label class. No field has an initializer, so each control reference starts null and each
 * number or flag starts at zero or false until assigned.
 */
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace LannoVel
{
    public partial class SensorForm3 : Form
    {
        /// <summary>
        /// Container for components owned by the form. Dispose releases it only when disposing is
        /// true and the field is non-null, so a form that never creates a container still disposes
        /// without error.
        /// </summary>
        private IContainer components;
        private StatusStrip statusStrip;
        private MenuStrip menuStrip;
        private ToolStripMenuItem lannoVelToolStripMenuItem;
        private TabControl tabControl;
        private TabPage tbRS;
        private TabPage tbCAN;
        private Label label2;
        private Label netAddrLbl;
        private Label label5;
        private ComboBox comPort;
        private ComboBox baudRate;
        private TextBox comAddress;
        private TabPage tbEthernet;
        private TabPage tbAnalog;
        private TableLayoutPanel tlbCAN;
        private TextBox iIdent;
        private TextBox eIdent;
        private ComboBox bRate;
        private Label label4;
        private Label label7;
        private Label label8;
        private Label label9;
        private Label label10;
        private Label label11;
        private ComboBox CANOnOff;
        private ComboBox remInterface;
        private TextBox sIdent;
        private TableLayoutPanel tlbEthernet;
        private IpBox.IpBox ipBoxIP;
        private IpBox.IpBox ipBoxS;
        private IpBox.IpBox ipBoxG;
        private Label label17;
        private Label label18;
        private Label label19;
        private Label label20;
        private Label label21;
        private ComboBox intOnOff;
        private IpBox.IpBox ipBoxD;
        private IpBox.IpBox ipBox4;
        private IpBox.IpBox ipBox3;
        private IpBox.IpBox ipBox2;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label label15;
        private Label label16;
        private ComboBox interfaceOnOff;
        private IpBox.IpBox ipBox1;
        private TableLayoutPanel tlbAnalog;
        private TextBox wEnd;
        private ComboBox wControl;
        private Label label22;
        private Label label23;
        private Label label24;
        private Label label25;
        private ComboBox outOnOff;
        private TextBox wBegin;
        private GroupBox groupBox;
        private Label label26;
        private Label label27;
        private Label label28;
        private Label averagedValLbl;
        private TextBox averagedValNum;
        private ComboBox averageMethod;
        private Label label30;
        private TextBox lockRes;
        private Label label31;
        private ComboBox ALMode;
        private Label label32;
        private Label label33;
        private Label sPeriodLbl;
        private TextBox samplingPeriod;
        private ComboBox samplingMode;
        private Label label35;
        private TextBox integrationLimit;
        private Label label36;
        private TableLayoutPanel tableLayoutPanel7;
        private Label label37;
        private Label label38;
        private TableLayoutPanel tlbSensorData;
        private Label label39;
        private Label label40;
        private Label label41;
        private Label label42;
        private Label label43;
        private Label deviceType;
        private Label serialNum;
        private Label baseDistance;
        private Label measureRange;
        private Label firmwareRelease;
        private TableLayoutPanel tableLayoutPanel9;
        private TableLayoutPanel tableLayoutPanel10;
        private ToolStripMenuItem discoverToolStripMenuItem;
        /// <summary>
        /// These status items and progress bar are ToolStrip item types, so they take effect only
        /// when added to the Items of a strip such as statusStrip.
        /// </summary>
        private ToolStripStatusLabel statusLbl;
        private ToolStripProgressBar progressBar;
        private ToolStripStatusLabel currentMeasureLbl;
        private ToolStripMenuItem writeAllParametersToolStripMenuItem;
        private ToolStripMenuItem writeToFlashToolStripMenuItem;
        private ToolStripMenuItem restoreFromFlashToolStripMenuItem;
        private ToolStripMenuItem readAllParametersToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private TableLayoutPanel tableLayoutPanel4;
        /// <summary>
        /// Chart control from the ZedGraph library. Its presence is why ZedGraph is imported, which
        /// in turn is why Label needs the Windows Forms alias.
        /// </summary>
        private ZedGraphControl zedGraph;
        private Button setCapacity;
        private TextBox capacityText;
        private TableLayoutPanel tableLayoutPanel6;
        private TableLayoutPanel tableLayoutPanel8;
        private Button startMeasureThreadBtn;
        private Button getSingleMeasureBtn;
        private Button connectBtn;
        private Label label3;
        private Label label29;
        private ComboBox mainStreamCombo;
        private Button bImport;
        private Button bExport;
        private TableLayoutPanel tableLayoutPanel5;
        private GroupBox groupBox1;
        private TableLayoutPanel tableLayoutPanel11;
        private Label label34;
        private Label label44;
        private Label label45;
        private Label minValLbl;
        private Label MaxValLbl;
        private Label ppValLbl;
        private GroupBox groupBox2;
        private Button bInvert;
        private Label label47;
        private Label averageValLbl;
        private Button bStream;
        private TableLayoutPanel tableLayoutPanel12;
        private Label label46;
        private Label label6_;
        private ToolStripMenuItem addCurrentSensorSettingsToolStripMenuItem;
        private ToolStripMenuItem loadFromCollectionToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem deleteItem;
        private LinkLabel gridOnOff;
        private Button currentPointZero;
        private Button defaultZero;
        private Label label1;
        private ComboBox dCapacity;
        private Panel panel1;
        private Label measureLbl;
        private Label label6;
        private Button clearBtn;
        private LinkLabel autoM;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem aboutRF60xspToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem saveSettingsToolStripMenuItem;
        private ToolStripMenuItem writeSettingsToolStripMenuItem;
        private ToolStripMenuItem flushSettingsToolStripMenuItem;
        private ToolStripMenuItem writeThreadDataToFileToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem copyDataFileToolStripMenuItem;
        private ToolStripStatusLabel label48;
        private ToolStripStatusLabel measureCountLbl;
        private CheckBox checkBox3;
        private CheckBox checkBox2;
        private CheckBox checkBox1;
        private TableLayoutPanel tableLayoutPanel3;
        private Label label49;
        private Label label50;
        private Label label51;
        private ComboBox comboBox1;
        private TableLayoutPanel tableLayoutPanel13;
        private Button button1;
        private ComboBox comboBox2;
        private TableLayoutPanel tableLayoutPanel14;
        private Label label52;
        private Label label53;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private ComboBox br2;
        private TextBox ca2;
        private Button setComAddress;
        private Button setBaudRate;
        private GroupBox groupBox5;
        private CheckBox checkEthernet;
        private TextBox textEthernet;
        private Label label54;
        private GroupBox groupBox6;
        private CheckBox autoStream;
        /// <summary>
        /// ResourceManager from System.Resources looks up strings and objects by name and culture.
        /// Like every field here it is null until assigned.
        /// </summary>
        private ResourceManager resourceManager;
        /// <summary>
        /// This flag and blockDetach start as false.
        /// </summary>
        private bool streamView;
        private bool blockDetach;
        /// <summary>
        /// Starts null, so any use must first assign a DiscoverForm instance.
        /// </summary>
        private DiscoverForm discoverForm;
        private int valCh;
        /// <summary>
        /// Both speed fields start at 0.0f.
        /// </summary>
        private float currentSpeedInThread;
        private float currentSpeedRealInThread;
        /// <summary>
        /// As a ushort this holds only 0 to 65535, and a wider value must be cast to fit.
        /// </summary>
        private ushort range;
        /// <summary>
        /// Array of the nested RF60x_STREAM_VALUE type from Core.Profiles.Profile. It starts null,
        /// so reading its Length or an element before an array is assigned throws
        /// NullReferenceException.
        /// </summary>
        private Core.Profiles.Profile.RF60x_STREAM_VALUE[] values;
        /// <summary>
        /// Unsigned, so it never goes negative. In the default unchecked context, adding 1 to
        /// 4294967295 wraps to 0.
        /// </summary>
        private uint bufferCount;
        /// <summary>
        /// Also a ushort, limited to 0 to 65535, and it starts at 0.
        /// </summary>
        private ushort zeroPoint;
        private bool isWriteThread;

        /// <summary>
        /// Follows the standard Dispose(bool) pattern. When disposing is true, the call comes from
        /// an explicit Dispose, so managed objects held in components are released. When it is
        /// false, the call comes from finalization and only base.Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Both conditions are needed. Touching managed objects during finalization is avoided,
            // and the null check prevents a NullReferenceException when no container was created.
            if (disposing && components != null) {
                components.Dispose();
            }
            // Runs after the form's own components are released and in both paths. It passes the
            // flag on so the Form base class can release its window handle and child controls.
            base.Dispose(disposing);
        }
    }
}
