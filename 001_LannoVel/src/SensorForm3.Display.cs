/*
 * Drives the display side of SensorForm3. The constructor localizes labels, menus and list items
 * from the LangRes resources, lists serial ports, restores saved port settings, subscribes to
 * SensorCollection events and sets up a ZedGraph pane whose one curve is built on profile.list.
 * When the profile raises profileUpdated, DrawGraph queues drawGraphSafety on the UI thread; it
 * recomputes the min, max, midpoint and peak-to-peak values, queues them to reloadStatsSafety,
 * sets both axis ranges from shared fields such as streamView, automapping and zeroPoint, and
 * redraws. Saved setting sets are read from the SettingSets folder into dict, which fills two
 * menus, and setParametersStructure fills or clears the parameter panels from a sensor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Scanner;
using System.Net.Sockets;
using System.Reflection;
using System.IO.Ports;
using System.IO;
using System.Net.NetworkInformation;
using Core;
using Core.Profiles;
using System.Resources;
using ZedGraph;
using LannoVel.Properties;

namespace LannoVel
{
    public partial class SensorForm3 : Form
    {

        /// <summary>
        /// Public message texts, filled by renameAllFields from the resource keys sxs1 to sxs9.
        /// They hold empty strings only until the constructor calls renameAllFields. A key missing
        /// from the resources gives null, because ResourceManager.GetString returns null when it
        /// finds no value.
        /// </summary>
        public String realFrequencyText = "";
        public String noConnectedSensorText = "";
        public String manualNotOpenedText = "";
        public String noSensorText = "";
        public String noDataFileText = "";
        public String sxs6 = "";
        public String sxs7 = "";
        public String messageCaption = "";

        public String saveSettingsCaption = "";

        /// <summary>
        /// Maps the Name of each saved setting set to the path of its file. loadSettingsSets fills
        /// it, and both setting menus are built from its keys.
        /// </summary>
        private Dictionary<String, String> dict = new Dictionary<string, string>();


        /// <summary>
        /// Holds the last computed minimum, maximum, midpoint and peak-to-peak values.
        /// calculateStats or calculateStatsBanch writes it, and reloadStatsSafety formats it into
        /// the four statistic labels.
        /// </summary>
        private RF603Stats stats = new RF603Stats();
        /// <summary>
        /// Width of the X window in stream view, in the same units as the points' X values. It
        /// applies only once the profile holds at least this many points.
        /// </summary>
        private int visualCapacity = 300;

        /// <summary>
        /// Status texts taken from the resource keys senxs1 to senxs5 by renameAllFields.
        /// </summary>
        private String disconnectedText = "";
        private String ethStatusPrefix = "";
        private String ethStartSuffix = "";
        private String ethStartAnySensorText = "";
        private String ethSerialSuffix = "";

        private List<RF603Set> setList = new List<RF603Set>();

        /// <summary>
        /// Decimal places shown by reloadStatsSafety. Only 2, 3, 4 and 5 have a format; any other
        /// value leaves the statistic labels unchanged.
        /// </summary>
        private int digitCapacity = 2;

        /// <summary>
        /// When true, drawGraphSafety sizes the Y axis from the profile's own extremes instead of
        /// from the sensor's measure range and zero point.
        /// </summary>
        private bool automapping = true;
        /// <summary>
        /// Name of the temporary profile file. The constructor calls setTmpfName first, so whatever
        /// that call leaves here is the value handed to SensorCollection.
        /// </summary>
        String tmpfileName = "temporary.profile";

        private bool isready = true;

        public SensorForm3()
        {
            // Runs before SensorCollection receives tmpfileName, so the collection gets the value
            // as it stands after this call.
            setTmpfName();
            SensorCollection.Instance.tmpfileName = tmpfileName;

            // Must be set before renameAllFields, which reads every text through resourceManager.
            resourceManager = new ResourceManager("LannoVel.LangRes", Assembly.GetExecutingAssembly());

            // Creates the controls. loadSettingsSets, renameAllFields and all the control writes
            // below need them, so this call has to come first.
            InitializeComponent();

            // Builds the write and flush submenus from the SettingSets folder. Both parent items
            // are then disabled, so the submenus can't be reached until other code enables them.
            loadSettingsSets();
            writeSettingsToolStripMenuItem.Enabled = false;
            flushSettingsToolStripMenuItem.Enabled = false;

            // renameAllFields runs after loadSettingsSets, so the menu texts it sets are the final
            // ones.
            openSetList();

            // ========================          LOCAL          ========================

            renameAllFields();
            // ========================  ПОИСК ДОСТУПНЫХ ПОРТОВ ========================
            comPort.Items.Clear();
            // Serial port names are read once, at construction. A port added later does not appear
            // until the form is created again.
            string[] ports = SerialPort.GetPortNames();
            foreach (string s in ports)
            {
                comPort.Items.Add(s);
            }
            // ========================  РАЗМЕРНОСТЬ И НАЧАЛЬНООЕ СОСТОЯНИЕ ========================
            capacityText.Text = Properties.Settings.Default.capacity.ToString();
            // Appends to the text that renameAllFields placed in statusLbl, so the label starts as
            // the localized status prefix followed by None.
            statusLbl.Text += "None";
            currentMeasureLbl.Text = "";
            // ========================  ВЫЗОВ ДЕЛЕГАТОВ  ========================
            SensorCollection.Instance.sensorNew += new SensorCollection.SensorNew(newSensorSet);
            // Each SensorCollection event gets one handler on this form. The singleton keeps these
            // subscriptions for as long as it lives.
            SensorCollection.Instance.sensorDef += new SensorCollection.SensorDef(defSensorSet);
            SensorCollection.Instance.sensorUpdate += new SensorCollection.SensorUpdate(defSensorUpdate);
            SensorCollection.Instance.sensorMeasure += new SensorCollection.SensorMeasure(sensorMeasureScan);
            SensorCollection.Instance.discoverReady += new SensorCollection.DiscoverReady(Instance_discoverReady);
            // ========================  НАСТРОЙКИ ПОРТОВ  ========================
            comPort.Text = Properties.Settings.Default.conn_Port;
            // An empty saved baud rate is replaced by 9600 and saved at once. br2 therefore never
            // starts empty.
            if (Properties.Settings.Default.conn_BaudRate == "")
                Properties.Settings.Default.conn_BaudRate = "9600";
            Properties.Settings.Default.Save();
            this.br2.Text = Properties.Settings.Default.conn_BaudRate;
            this.ca2.Text = Properties.Settings.Default.conn_NetAddr;

            // ========================  ГРАФИК  ========================
            zedGraph.ZoomEvent += new ZedGraphControl.ZoomEventHandler(zedGraph_ZoomEvent);
            // ========================  ОГРАНИЧЕНИЯ  ========================
            setRS();
            // Sets the profile's capacity before the curve is attached to profile.list.
            profile.setCapacity(Properties.Settings.Default.capacity);

            // ========================  ГРАФИК  ========================
            GraphPane pane = zedGraph.GraphPane;
            pane.CurveList.Clear();
            // The curve is built on profile.list, so a redraw shows whatever that list holds at
            // that moment. The pane is cleared first, so this is the only curve.
            LineItem curve = pane.AddCurve("", profile.list, Color.Red, SymbolType.Circle);
            curve.Symbol.Fill.Color = Color.Pink;
            curve.Symbol.Fill.Type = FillType.Solid;
            curve.Line.IsVisible = true;
            curve.Symbol.Type = SymbolType.Circle;
            curve.Symbol.Size = 2;
            // Same grid layout as drawGraphSafety restores when the profile has two points or
            // fewer: dashed major lines of 10 on and 5 off, and fine minor lines of 1 on and 2
            // off.
            pane.XAxis.MajorGrid.IsVisible = true;
            pane.XAxis.MajorGrid.DashOn = 10;
            pane.XAxis.MajorGrid.DashOff = 5;
            pane.YAxis.MajorGrid.IsVisible = true;
            pane.YAxis.MajorGrid.DashOn = 10;
            pane.YAxis.MajorGrid.DashOff = 5;
            pane.YAxis.MinorGrid.IsVisible = true;
            pane.YAxis.MinorGrid.DashOn = 1;
            pane.YAxis.MinorGrid.DashOff = 2;
            pane.XAxis.MinorGrid.IsVisible = true;
            pane.XAxis.MinorGrid.DashOn = 1;
            pane.XAxis.MinorGrid.DashOff = 2;

            // Subscribed last, after the pane and curve exist, so the first profile update finds a
            // graph ready to draw.
            profile.profileUpdated += new Profile.ProfileUpdated(profile_profileUpdated);
        }

        /// <summary>
        /// Writes the localized text of each control from resourceManager. Lists are cleared before
        /// items are added, so a second call does not double them. The item order matters to code
        /// that reads the selected index, for example _on before _off. Several controls are set
        /// twice, such as setCapacity and the File menu items; the later assignment in this method
        /// is the one that shows.
        /// </summary>
        public void renameAllFields()
        {
            // ========================  ОСНОВНОЕ ========================
            this.Text = resourceManager.GetString("title");
            // A separate ToolTip is created for each control that gets a hint.
            ToolTip tt = new ToolTip();
            tt.SetToolTip(this.setBaudRate, resourceManager.GetString("setBaudRate"));
            tt = new ToolTip();
            tt.SetToolTip(this.setComAddress, resourceManager.GetString("setComAddress"));
            autoStream.Text = resourceManager.GetString("AutoStream");
            // The senxs strings are stored in fields instead of controls, for use in status texts.
            disconnectedText = resourceManager.GetString("senxs1");
            ethStatusPrefix = resourceManager.GetString("senxs2");
            ethStartSuffix = resourceManager.GetString("senxs3");
            ethStartAnySensorText = resourceManager.GetString("senxs4");
            ethSerialSuffix = resourceManager.GetString("senxs5");

            lannoVelToolStripMenuItem.Text = resourceManager.GetString("MFile");
            discoverToolStripMenuItem.Text = resourceManager.GetString("MFileDiscover");
            readAllParametersToolStripMenuItem.Text = resourceManager.GetString("MFileReadAll");
            writeAllParametersToolStripMenuItem.Text = resourceManager.GetString("MFileWriteAll");
            writeToFlashToolStripMenuItem.Text = resourceManager.GetString("MFileWriteToFlash");
            restoreFromFlashToolStripMenuItem.Text = resourceManager.GetString("MFileRestoreFromFlash");
            label3.Text = resourceManager.GetString("InterfacesConfigParameters");
            // =============================================      Интерфейс      ==================================
            tbRS.Text = resourceManager.GetString("ICPRS");
            label2.Text = resourceManager.GetString("ICPRSComPort");
            label29.Text = resourceManager.GetString("ICPRSModesOfDataTransfer");
            // Both transfer-mode lists, mainStreamCombo and remInterface, use the same two
            // resource strings in the same order: single first, then stream.
            mainStreamCombo.Items.Clear();
            mainStreamCombo.Items.Add(resourceManager.GetString("ICPRSMODTBySingle"));
            mainStreamCombo.Items.Add(resourceManager.GetString("ICPRSMODTByStream"));
            // =============================================        CAN         ==================================
            tbCAN.Text = resourceManager.GetString("ICPCAN");
            label4.Text = resourceManager.GetString("ICPCANInterface");

            label7.Text = resourceManager.GetString("ICPCANBaudRate");
            label8.Text = resourceManager.GetString("ICPCANStandardId");
            label9.Text = resourceManager.GetString("ICPCANExtendedId");
            label10.Text = resourceManager.GetString("ICPCANInterfaceId");
            label11.Text = resourceManager.GetString("ICPRSModesOfDataTransfer");
            CANOnOff.Items.Clear();
            CANOnOff.Items.Add(resourceManager.GetString("_on"));
            CANOnOff.Items.Add(resourceManager.GetString("_off"));
            remInterface.Items.Clear();
            remInterface.Items.Add(resourceManager.GetString("ICPRSMODTBySingle"));
            remInterface.Items.Add(resourceManager.GetString("ICPRSMODTByStream"));
            // =================================================        Ethernet    ============================
            tbEthernet.Text = resourceManager.GetString("ICPEthernet");
            label17.Text = resourceManager.GetString("ICPEDestinationIP");
            label18.Text = resourceManager.GetString("ICPEGatewayIP");
            label19.Text = resourceManager.GetString("ICPESubnetIP");
            label20.Text = resourceManager.GetString("ICPESourceIP");
            label21.Text = resourceManager.GetString("ICPEInterface");
            intOnOff.Items.Clear();
            intOnOff.Items.Add(resourceManager.GetString("_on"));
            intOnOff.Items.Add(resourceManager.GetString("_off"));
            // =================================================        Аналоговый выход    ============================
            tbAnalog.Text = resourceManager.GetString("ICPAnalog");
            label22.Text = resourceManager.GetString("ICPAOutput");
            label23.Text = resourceManager.GetString("ICPAWindowControl");
            label24.Text = resourceManager.GetString("ICPAWindowBegin");
            label25.Text = resourceManager.GetString("ICPAWindowEnd");
            outOnOff.Items.Clear();
            outOnOff.Items.Add(resourceManager.GetString("_on"));
            outOnOff.Items.Add(resourceManager.GetString("_off"));
            wControl.Items.Clear();
            wControl.Items.Add(resourceManager.GetString("ICPAFull"));
            wControl.Items.Add(resourceManager.GetString("ICPAWindow"));
            
            // =================================================        Параметры    ============================
            groupBox.Text = resourceManager.GetString("ConfigurationParameters");
            label39.Text = resourceManager.GetString("DevType");
            label40.Text = resourceManager.GetString("SerialNum");
            label41.Text = resourceManager.GetString("BaseDistance");
            label42.Text = resourceManager.GetString("MeasurementRange");
            label43.Text = resourceManager.GetString("FirmwareRelease");

            // =================================================        НАСТРОЙКИ ИЗМЕРЕНИЙ    ============================
            connectBtn.Text = resourceManager.GetString("DeviceIdentification");
            getSingleMeasureBtn.Text = resourceManager.GetString("Request");
            startMeasureThreadBtn.Text = resourceManager.GetString("MeasureStream");
            setCapacity.Text = resourceManager.GetString("SetCapacity");
            label36.Text = resourceManager.GetString("CPTimeLimitForIntegration");
            label35.Text = resourceManager.GetString("CPSamplingMode");
            // Time comes before trigger, so the selected index follows that order.
            samplingMode.Items.Clear();
            samplingMode.Items.Add(resourceManager.GetString("CPSMTime"));
            samplingMode.Items.Add(resourceManager.GetString("CPSMTrigger"));
            sPeriodLbl.Text = resourceManager.GetString("mks");
            label33.Text = resourceManager.GetString("CPPointOfZero");
            label32.Text = resourceManager.GetString("CPALOperationMode");
            // Four averaging-logic modes, added in key order CPALOM_1 to CPALOM_4.
            ALMode.Items.Clear();
            ALMode.Items.Add(resourceManager.GetString("CPALOM_1"));
            ALMode.Items.Add(resourceManager.GetString("CPALOM_2"));
            ALMode.Items.Add(resourceManager.GetString("CPALOM_3"));
            ALMode.Items.Add(resourceManager.GetString("CPALOM_4"));
            label31.Text = resourceManager.GetString("CPTimeLock");
            label30.Text = resourceManager.GetString("CPMethodAveraging");
            averageMethod.Items.Clear();
            averageMethod.Items.Add(resourceManager.GetString("CPMA_1"));
            averageMethod.Items.Add(resourceManager.GetString("CPMA_2"));
            label28.Text = resourceManager.GetString("CPNumOfAveragedValues");
            averagedValLbl.Text = resourceManager.GetString("ms");
            // ==================== ГАФИК ===============================
            zedGraph.GraphPane.Title.Text = "";
            zedGraph.GraphPane.YAxis.Title.Text = resourceManager.GetString("MeasurementValue");
            zedGraph.GraphPane.XAxis.Title.Text = resourceManager.GetString("MeasurementCnt");
            statusLbl.Text = resourceManager.GetString("CurrentSensorStatusString");
            realFrequencyText = resourceManager.GetString("sxs1");
            noConnectedSensorText = resourceManager.GetString("sxs2");
            manualNotOpenedText = resourceManager.GetString("sxs3");
            noSensorText = resourceManager.GetString("sxs4");
            noDataFileText = resourceManager.GetString("sxs5");
            sxs6 = resourceManager.GetString("sxs6");
            sxs7 = resourceManager.GetString("sxs7");
            messageCaption = resourceManager.GetString("sxs8");
            saveSettingsCaption = resourceManager.GetString("sxs9");
            groupBox1.Text = resourceManager.GetString("groupBox1");
            label34.Text = resourceManager.GetString("label34");
            label44.Text = resourceManager.GetString("label44");
            label45.Text = resourceManager.GetString("label45");
            label47.Text = resourceManager.GetString("label47");
            clearBtn.Text = resourceManager.GetString("clearBtn");
            label1.Text = resourceManager.GetString("label1");
            // Overrides the SetCapacity text given to setCapacity earlier in this method.
            setCapacity.Text = resourceManager.GetString("setCapacity1");
            label6_.Text = resourceManager.GetString("label6_");
            checkBox1.Text = resourceManager.GetString("checkBox1");
            checkBox2.Text = resourceManager.GetString("checkBox2");
            checkBox3.Text = resourceManager.GetString("checkBox3");
            bImport.Text = resourceManager.GetString("bImport");
            bExport.Text = resourceManager.GetString("bExport");
            bInvert.Text = resourceManager.GetString("bInvert");

            // These menu texts replace the ones set from the MFile keys near the start of the
            // method, because they are assigned later.
            lannoVelToolStripMenuItem.Text = resourceManager.GetString("lannoVelToolStripMenuItem");
            addCurrentSensorSettingsToolStripMenuItem.Text = resourceManager.GetString("addCurrentSensorSettingsToolStripMenuItem");
            loadFromCollectionToolStripMenuItem.Text = resourceManager.GetString("loadFromCollectionToolStripMenuItem");
            saveSettingsToolStripMenuItem.Text = resourceManager.GetString("saveSettingsToolStripMenuItem");
            writeSettingsToolStripMenuItem.Text = resourceManager.GetString("writeSettingsToolStripMenuItem");
            flushSettingsToolStripMenuItem.Text = resourceManager.GetString("flushSettingsToolStripMenuItem");
            writeThreadDataToFileToolStripMenuItem.Text = resourceManager.GetString("witeThreadDataToFileToolStripMenuItem");
            copyDataFileToolStripMenuItem.Text = resourceManager.GetString("copyDataFileToolStripMenuItem");
            discoverToolStripMenuItem.Text = resourceManager.GetString("discoverToolStripMenuItem");
            readAllParametersToolStripMenuItem.Text = resourceManager.GetString("readAllParametersToolStripMenuItem");
            writeAllParametersToolStripMenuItem.Text = resourceManager.GetString("writeAllParametersToolStripMenuItem");
            writeToFlashToolStripMenuItem.Text = resourceManager.GetString("writeToFlashToolStripMenuItem");
            restoreFromFlashToolStripMenuItem.Text = resourceManager.GetString("restoreFromFlashToolStripMenuItem");
            closeToolStripMenuItem.Text = resourceManager.GetString("closeToolStripMenuItem");
            aboutToolStripMenuItem.Text = resourceManager.GetString("aboutToolStripMenuItem");
            aboutRF60xspToolStripMenuItem.Text = resourceManager.GetString("aboutRF60xspToolStripMenuItem");
            toolStripMenuItem1.Text = resourceManager.GetString("toolStripMenuItem1");
            groupBox2.Text = resourceManager.GetString("groupBox2");

        }

        #region Предыдущая версия
        private void measureLbl_TextChanged(object sender, EventArgs e)
        {
        }
        #endregion          

        private void zedGraph_ZoomEvent(ZedGraphControl sender, ZoomState oldState, ZoomState newState)
        {
        }

                        /// <summary>
                        /// Handler for profile.profileUpdated. It only queues the redraw, so the
                        /// profile's update returns without waiting for the graph.
                        /// </summary>
                        public void profile_profileUpdated(EventArgs args)
                        {
                                DrawGraph();
                        }

                        #region Работа с закладками - Методы

                        /// <summary>
                        /// Full statistics pass: asks the profile for its extremes through getMaxY
                        /// and getMinY. With fewer than two points the labels show dashes instead.
                        /// averageY is the midpoint of the extremes, not the mean of all points;
                        /// for max 12 and min 4 it is 8, and peakPeak is also 8.
                        /// </summary>
                        private void calculateStats()
                        {
                            if (profile.points.Count < 2)
                            {
                                clearStats();
                                return;
                            }

                            stats.maxY = profile.getMaxY();
                            stats.minY = profile.getMinY();
                            stats.averageY = (stats.maxY + stats.minY) / 2.0f;
                            stats.peakPeak = stats.maxY - stats.minY;

                            showStats();
                        }

                        /// <summary>
                        /// Same result as calculateStats, but it reads the cached profile.maxPoint
                        /// and profile.minPoint instead of asking the profile for its extremes.
                        /// drawGraphSafety uses this one on each redraw.
                        /// </summary>
                        private void calculateStatsBanch()
                        {
                            #region Быстрая статистика
                            if (profile.points.Count < 2)
                            {
                                clearStats();
                                return;
                            }

                            // This path trusts minPoint and maxPoint to be current.
                            stats.maxY = profile.maxPoint.Y;
                            stats.minY = profile.minPoint.Y;
                            stats.averageY = (profile.maxPoint.Y + profile.minPoint.Y) / 2.0f;
                            stats.peakPeak = profile.maxPoint.Y - profile.minPoint.Y;

                            showStats();
                            #endregion
                        }

                        /// <summary>
                        /// Formats the four statistic values with digitCapacity decimal places,
                        /// each padded with a space on both sides. For example, minY 3.14159 with
                        /// digitCapacity 3 shows " 3.142 ". It is meant to run on the UI thread
                        /// through showStats.
                        /// </summary>
                        private void reloadStatsSafety()
                        {
                            if (digitCapacity == 5)
                            {
                                minValLbl.Text = stats.minY.ToString(" 0.00000 ");
                                MaxValLbl.Text = stats.maxY.ToString(" 0.00000 ");
                                averageValLbl.Text = stats.averageY.ToString(" 0.00000 ");
                                ppValLbl.Text = stats.peakPeak.ToString(" 0.00000 ");
                                return;
                            }
                            if (digitCapacity == 4)
                            {
                                minValLbl.Text = stats.minY.ToString(" 0.0000 ");
                                MaxValLbl.Text = stats.maxY.ToString(" 0.0000 ");
                                averageValLbl.Text = stats.averageY.ToString(" 0.0000 ");
                                ppValLbl.Text = stats.peakPeak.ToString(" 0.0000 ");
                            }
                            if (digitCapacity == 3)
                            {
                                minValLbl.Text = stats.minY.ToString(" 0.000 ");
                                MaxValLbl.Text = stats.maxY.ToString(" 0.000 ");
                                averageValLbl.Text = stats.averageY.ToString(" 0.000 ");
                                ppValLbl.Text = stats.peakPeak.ToString(" 0.000 ");
                            }
                            if (digitCapacity == 2)
                            {
                                minValLbl.Text = stats.minY.ToString(" 0.00 ");
                                MaxValLbl.Text = stats.maxY.ToString(" 0.00 ");
                                averageValLbl.Text = stats.averageY.ToString(" 0.00 ");
                                ppValLbl.Text = stats.peakPeak.ToString(" 0.00 ");
                            }
                        }

                        /// <summary>
                        /// Queues the label update on the form's thread with BeginInvoke and
                        /// returns at once. The labels change only when the message loop runs
                        /// reloadStatsSafety.
                        /// </summary>
                        private void showStats()
                        {
                        this.BeginInvoke(new InvokeDelegate(reloadStatsSafety));
                        }

                        /// <summary>
                        /// Unlike showStats, this writes the dash placeholders to the labels
                        /// directly instead of queueing them.
                        /// </summary>
                        private void clearStats()
                        {
                            minValLbl.Text = "-";
                            MaxValLbl.Text = "-";
                            averageValLbl.Text = "-";
                            ppValLbl.Text = "-";
                        }

                        /// <summary>
                        /// Redraw body, run on the UI thread through DrawGraph. With two points or
                        /// fewer it only restores the grid style, refreshes the whole form at most
                        /// once every 3 seconds and redraws. Otherwise it updates the statistics,
                        /// sets the X window and the Y range, and redraws.
                        /// </summary>
                        private void drawGraphSafety()
                        {
                            if (profile.points.Count <= 2)
                            {
                                GraphPane pane = zedGraph.GraphPane;
                                pane.XAxis.MajorGrid.IsVisible = true;
                                pane.XAxis.MajorGrid.DashOn = 10;
                                pane.XAxis.MajorGrid.DashOff = 5;
                                pane.YAxis.MajorGrid.IsVisible = true;
                                pane.YAxis.MajorGrid.DashOn = 10;
                                pane.YAxis.MajorGrid.DashOff = 5;
                                pane.YAxis.MinorGrid.IsVisible = true;
                                pane.YAxis.MinorGrid.DashOn = 1;
                                pane.YAxis.MinorGrid.DashOff = 2;
                                pane.XAxis.MinorGrid.IsVisible = true;
                                pane.XAxis.MinorGrid.DashOn = 1;
                                pane.XAxis.MinorGrid.DashOff = 2;
                                
                                // time and time2 hold values from ToFileTimeUtc, which counts
                                // 100-nanosecond intervals. So 30000000 is 3 seconds: a full form
                                // Refresh happens only when at least 3 seconds have passed since
                                // the last one, and time is then reset to now.
                                if (time == 0)
                                {
                                    time = DateTime.Now.ToFileTimeUtc();
                                }

                                time2 = DateTime.Now.ToFileTimeUtc();

                                if (time2 - time > 30000000)
                                {
                                    this.Refresh();
                                    time = DateTime.Now.ToFileTimeUtc();
                                }

                                try
                                {
                                    // Any exception from AxisChange or Invalidate is discarded, so
                                    // a failed redraw leaves the previous image and does not reach
                                    // the message loop.
                                    zedGraph.AxisChange();
                                    zedGraph.Invalidate();
                                }
                                catch (Exception)
                                {
                                }
                                return;
                            }

                            GraphPane graph = zedGraph.GraphPane;
                            // Both X extremes are read before branching; they are used when stream
                            // view is off, or when there are fewer points than visualCapacity.
                            double minX = profile.getMinX();
                            double maxX = profile.getMaxX();
                            
                            if (time == 0)
                            {
                                time = DateTime.Now.ToFileTimeUtc();
                            }

                            time2 = DateTime.Now.ToFileTimeUtc();
                            // Statistics come from the cached extremes and are queued to the
                            // labels. The Refresh calls that follow repaint whatever the labels
                            // hold at this moment.
                            this.calculateStatsBanch();
                            minValLbl.Refresh();
                            MaxValLbl.Refresh();
                            ppValLbl.Refresh();
                            averageValLbl.Refresh();

                                #region
                                // Outside stream view, the X axis spans all the points from minX
                                // to maxX.
                                if (!streamView)
                                {
                                    graph.XAxis.Scale.Min = minX;
                                    graph.XAxis.Scale.Max = maxX;
                                }
                                else
                                {
                                    if (visualCapacity > profile.points.Count)
                                    {
                                        graph.XAxis.Scale.Min = minX;
                                        graph.XAxis.Scale.Max = maxX;
                                    }
                                    else
                                    {
                                        // In stream view with enough points, the window ends at
                                        // the last point's X and starts visualCapacity before it,
                                        // never below 0. With visualCapacity 300 and last X 1000
                                        // the axis runs from 700 to 1000; with last X 250 it runs
                                        // from 0 to 250.
                                        graph.XAxis.Scale.Min = profile.points[profile.points.Count - 1].X - visualCapacity;
                                        if (graph.XAxis.Scale.Min < 0.0)
                                            graph.XAxis.Scale.Min = 0.0;
                                        graph.XAxis.Scale.Max = profile.points[profile.points.Count - 1].X;
                                    }
                                }

                                // The Ethernet measure thread forces profile-driven limits even
                                // when automapping is off.
                                if ((automapping) || SensorCollection.Instance.isInEthernetMeasureThreadNow())
                                {
                                    // Extremes outside about ±10000 are replaced with a 0..10
                                    // range on the axis; the profile's own minPoint and maxPoint
                                    // stay as measured.
                                    graph.YAxis.Scale.Min = profile.minPoint.Y;
                                    graph.YAxis.Scale.Max = profile.maxPoint.Y;
                                    // A maximum below 0 is also replaced by 10. For extremes of -5
                                    // and -1 the axis runs from -5 to 10.
                                    if (graph.YAxis.Scale.Max > 10000)
                                    {
                                        graph.YAxis.Scale.Max = 10;
                                    }
                                    if (graph.YAxis.Scale.Max < 0)
                                    {
                                        graph.YAxis.Scale.Max = 10;
                                    }
                                    if (graph.YAxis.Scale.Min > 10000)
                                    {
                                        graph.YAxis.Scale.Min = 0;
                                    }
                                    if (graph.YAxis.Scale.Min < -10000)
                                    {
                                        graph.YAxis.Scale.Min = 0;
                                    }
                                }
                                else
                                {
                                    //Если мы в одиночном режиме то просто выводим 2^16с-учетом знака
                                    //РАССЧЕТНЫЙ МАКСИМУМ ОТСЧЕТОВ
                                    if (zeroPoint == 0)
                                    {
                                        graph.YAxis.Scale.Min = 0;
                                       // With zeroPoint 0 the axis runs from 0 to the sensor's
                                       // full range, for example 0 to 50 when wDeviceMeasureRange
                                       // is 50.
                                       graph.YAxis.Scale.Max = Scanner.SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange;
                                    }
                                    else
                                    {
                                        // zeroPoint is handled as a 16-bit two's-complement value:
                                        // anything above 32000 has 0x10000 subtracted, so 65535
                                        // becomes -1.
                                        int signedZero = zeroPoint;
                                        if (signedZero > 32000)
                                        {
                                            signedZero -= 0x10000;
                                        }
                                        // The offset is wDeviceMeasureRange times signedZero divided
                                        // by 16384. With a range of 50 and signedZero 8192 it is 25,
                                        // and the axis runs from -25 to 25, keeping the full span
                                        // at wDeviceMeasureRange.
                                        var point = (float)Scanner.SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange * (float)signedZero / 16384.0f;
                                        graph.YAxis.Scale.Min = -point;
                                        graph.YAxis.Scale.Max = Scanner.SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange - point;
                                    }
                                    //short min -32768
                                    //short max 32767
                                    //ushort min 0
                                    //ushort max 65535
                                    
                                }

                                // A flat profile would give a zero-height axis, so it is widened
                                // by 10 each way. If both ends are 3, the axis runs from -7 to 13.
                                // This check also covers limits that the replacements above made
                                // equal.
                                if (graph.YAxis.Scale.Min == graph.YAxis.Scale.Max)
                                {
                                    graph.YAxis.Scale.Min = graph.YAxis.Scale.Min - 10;
                                    graph.YAxis.Scale.Max = graph.YAxis.Scale.Max + 10;
                                }

                                #endregion

                            try
                            {
                                zedGraph.AxisChange();
                                zedGraph.Invalidate();
                            }
                            catch (Exception)
                            {
                            }
                        }

                        /// <summary>
                        /// Checkbox1 turns all four grids, major and minor on both axes, on or off
                        /// together, then repaints. It runs on the UI thread through setGridGraph.
                        /// </summary>
                        private void setGridSafety()
                        {
                            GraphPane graph = zedGraph.GraphPane;
                            graph.XAxis.MajorGrid.IsVisible = checkBox1.Checked;
                            graph.XAxis.MinorGrid.IsVisible = checkBox1.Checked;
                            graph.YAxis.MajorGrid.IsVisible = checkBox1.Checked;
                            graph.YAxis.MinorGrid.IsVisible = checkBox1.Checked;
                            zedGraph.Invalidate();
                        }

                        /// <summary>
                        /// Queues setGridSafety with BeginInvoke, so the grid change is applied on
                        /// the form's thread.
                        /// </summary>
                        private void setGridGraph()
                        {
                            this.BeginInvoke(new InvokeDelegate(setGridSafety));
                        }

        /// <summary>
        /// Queues drawGraphSafety on the form's thread with BeginInvoke and returns at once; each
        /// profile update queues one redraw.
        /// </summary>
        private void DrawGraph()
        {
            this.BeginInvoke(new InvokeDelegate(drawGraphSafety));
        }

        /// <summary>
        /// Scans the SettingSets folder, relative to the working directory and created if missing,
        /// for files whose names end in "setting". Each one is read as a Scanner.Sensor, and dict
        /// maps its Name to its path. The method then rebuilds the write and flush submenus with
        /// one item per Name and makes sure addons.xml exists. Any exception outside the per-file
        /// read stops the method quietly, leaving whatever was built so far.
        /// </summary>
        private void loadSettingsSets()
        {
            try
            {
                if (!Directory.Exists("SettingSets"))
                {
                    Directory.CreateDirectory("SettingSets");
                }

                // dict maps a set's Name to its file path. Of two files with the same Name, the
                // one found later is kept.
                dict.Clear();

                // Lists only the top level of the folder; subfolders are not searched.
                string[] files = Directory.GetFiles("SettingSets" + Path.DirectorySeparatorChar);
                Sensor sensor;
                foreach (String file in files)
                {
                    if (file.EndsWith("setting"))
                    {
                        // A new serializer is built for each matching file.
                        XmlSerializer serializer = new XmlSerializer(typeof(Scanner.Sensor));
                        // A file that cannot be read is skipped, and its stream is closed all the
                        // same.
                        try
                        {
                            using (FileStream stream = new FileStream(file, FileMode.Open))
                                sensor = (Sensor)serializer.Deserialize(stream);
                        }
                        catch (Exception)
                        {
                            continue;
                        }

                        // Only a file that deserialized without error reaches this point, so
                        // sensor always holds that file's result here.
                        dict[sensor.Name] = file;
                    }
                }
                
                // Both submenus are cleared before they are rebuilt, so calling this again does
                // not duplicate items.
                writeSettingsToolStripMenuItem.DropDownItems.Clear();
                flushSettingsToolStripMenuItem.DropDownItems.Clear();
                foreach (KeyValuePair<String, String> item in dict)
                {
                    // An item carries only the set's Name as its text; the click handler has to
                    // use that text to find the file in dict.
                    ToolStripMenuItem item1 = new ToolStripMenuItem();
                    item1.Text = item.Key;
                    item1.Click += new EventHandler(item__write__Click);
                    writeSettingsToolStripMenuItem.DropDownItems.Add(item1);
                }
                foreach (KeyValuePair<String, String> item in dict)
                {
                    // The flush submenu lists the same names as the write submenu but uses the
                    // item__writef__Click handler.
                    ToolStripMenuItem item1 = new ToolStripMenuItem();
                    item1.Text = item.Key;
                    item1.Click += new EventHandler(item__writef__Click);
                    flushSettingsToolStripMenuItem.DropDownItems.Add(item1);
                }

                // Creates addons.xml with an empty LannoVels root element when it is missing. The
                // empty file is closed first because XmlWriter.Create opens the path again.
                if (!File.Exists("addons.xml"))
                {
                    // File.Create returns an open stream; disposing it at once releases the file
                    // before XmlWriter opens it.
                    File.Create("addons.xml").Dispose();
                    XmlWriter writer = XmlWriter.Create("addons.xml");

                    writer.WriteStartElement("LannoVels");
                    writer.WriteEndElement();
                    // Disposing the writer flushes and closes it, so the empty root element is on
                    // disk before the method returns.
                    writer.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// A null sensor, or one whose wDeviceMeasureRange is 0, clears both the settings and the
        /// info panel; only a sensor with a nonzero wDeviceMeasureRange fills them.
        /// </summary>
        public void setParametersStructure(Scanner.Sensor s)
        {
            if (s == null)
            {
                this.setSettings(null);
                clearInfo();
                return;
            }
            //если и тогда данных нет, 
            if (s.ha.wDeviceMeasureRange == 0) //то просто выходим
            {
                this.setSettings(null);
                clearInfo();
                return;
            }

                // Fills the info panel from the sensor's ha block first, then the settings panel
                // from the whole sensor.
                setInfo(s.ha);
                this.setSettings(s);
        }
    }
}
