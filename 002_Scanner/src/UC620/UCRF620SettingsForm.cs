/*
 * Shows one RF620 scanner's parameters in a dialog and moves them between the scanner and the
 * fields. The constructor connects if needed and reads at once, so the fields start with the
 * scanner's values. The buttons then either read into the fields through showParameters, take the
 * fields into rf.parameters before writing through takeParameters, or call a scanner command and
 * read again. Every handler works on the same RF620 object, and closing the form disconnects it.
 */
using System;
using System.Windows.Forms;

namespace Scanner.UC620
{
    /// <summary>
    /// Окно настроек одного сканера RF620: читает параметры, даёт их изменить, пишет их,
    /// сохраняет во флеше, возвращает значения по умолчанию и считает угол.
    /// </summary>
    public partial class UCRF620SettingsForm : Form
    {
        /// <summary>
        /// The scanner this form edits is passed in by the caller and never replaced, so its
        /// connection and parameters are shared with anyone holding the same object.
        /// </summary>
        private readonly RF620 rf;

        public UCRF620SettingsForm(RF620 rf)
        {
            this.rf = rf;
            // The controls must exist before the title is set and before readBtn_Click fills them
            // through showParameters.
            InitializeComponent();
            Text = rf.serialNumber + " :: " + rf.ipAddr;
            // Connects only when rf reports no connection, and does so before the first read.
            if (!rf.connected)
                rf.Connect();
            readBtn_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// Параметры сканера в поля окна.
        /// </summary>
        private void showParameters()
        {
            // Every field is filled from one snapshot of rf.parameters. The Rising flags have no
            // field here; takeParameters derives them.
            RF620_Parameters p = rf.parameters;
            level.Text = p.level.ToString();
            integration.Text = p.integration.ToString();
            leftBorder.Text = p.leftBorder.ToString();
            widthWindow.Text = p.widthWindow.ToString();
            upBorder.Text = p.upBorder.ToString();
            heightWindow.Text = p.heightWindow.ToString();
            angle.Text = p.angle.ToString();
            divider.Text = p.divider.ToString();
            delay.Text = p.delay.ToString();
            EditUDPPort.Text = p.EditUDPPort.ToString();
            EditUDPIP0.Text = p.EditUDPIP0.ToString();
            EditUDPIP1.Text = p.EditUDPIP1.ToString();
            EditUDPIP2.Text = p.EditUDPIP2.ToString();
            EditUDPIP3.Text = p.EditUDPIP3.ToString();
            EditInterfaceIP0.Text = p.EditInterfaceIP0.ToString();
            EditInterfaceIP1.Text = p.EditInterfaceIP1.ToString();
            EditInterfaceIP2.Text = p.EditInterfaceIP2.ToString();
            EditInterfaceIP3.Text = p.EditInterfaceIP3.ToString();
            EditInterfaceMask0.Text = p.EditInterfaceMask0.ToString();
            EditInterfaceMask1.Text = p.EditInterfaceMask1.ToString();
            EditInterfaceMask2.Text = p.EditInterfaceMask2.ToString();
            EditInterfaceMask3.Text = p.EditInterfaceMask3.ToString();
            ComboBoxUDPFrequency.Text = p.ComboBoxUDPFrequency.ToString();
            ComboBoxAnalogOutPoints.Text = p.ComboBoxAnalogOutPoints.ToString();
            ComboBoxAnalogOutTime.Text = p.ComboBoxAnalogOutTime.ToString();
            ResultSyncEnable.Checked = p.ResultSyncEnable;
            ResultSyncFalling.Checked = p.ResultSyncFalling;
            MeasureSyncEnable.Checked = p.MeasureSyncEnable;
            MeasureSyncFalling.Checked = p.MeasureSyncFalling;
            AnalogSyncEnable.Checked = p.AnalogSyncEnable;
            AnalogSyncFalling.Checked = p.AnalogSyncFalling;
            AnalogSyncLevel.Checked = p.AnalogSyncLevel;
        }

        /// <summary>
        /// Поля окна в параметры сканера; неверное число оставляет поле как было.
        /// </summary>
        private void takeParameters()
        {
            // Starts from the current parameters, so any field that fails to parse keeps its old
            // value instead of becoming zero.
            RF620_Parameters p = rf.parameters;
            int i;
            short s;
            // Byte fields go through toByte. Integration, angle and UDP port are parsed as int,
            // short and int, so a port of 5000 is accepted where a byte field would reject it.
            p.level = toByte(level, p.level);
            if (int.TryParse(integration.Text.Trim(), out i)) p.integration = i;
            p.leftBorder = toByte(leftBorder, p.leftBorder);
            p.widthWindow = toByte(widthWindow, p.widthWindow);
            p.upBorder = toByte(upBorder, p.upBorder);
            p.heightWindow = toByte(heightWindow, p.heightWindow);
            if (short.TryParse(angle.Text.Trim(), out s)) p.angle = s;
            p.divider = toByte(divider, p.divider);
            p.delay = toByte(delay, p.delay);
            if (int.TryParse(EditUDPPort.Text.Trim(), out i)) p.EditUDPPort = i;
            p.EditUDPIP0 = toByte(EditUDPIP0, p.EditUDPIP0);
            p.EditUDPIP1 = toByte(EditUDPIP1, p.EditUDPIP1);
            p.EditUDPIP2 = toByte(EditUDPIP2, p.EditUDPIP2);
            p.EditUDPIP3 = toByte(EditUDPIP3, p.EditUDPIP3);
            p.EditInterfaceIP0 = toByte(EditInterfaceIP0, p.EditInterfaceIP0);
            p.EditInterfaceIP1 = toByte(EditInterfaceIP1, p.EditInterfaceIP1);
            p.EditInterfaceIP2 = toByte(EditInterfaceIP2, p.EditInterfaceIP2);
            p.EditInterfaceIP3 = toByte(EditInterfaceIP3, p.EditInterfaceIP3);
            p.EditInterfaceMask0 = toByte(EditInterfaceMask0, p.EditInterfaceMask0);
            p.EditInterfaceMask1 = toByte(EditInterfaceMask1, p.EditInterfaceMask1);
            p.EditInterfaceMask2 = toByte(EditInterfaceMask2, p.EditInterfaceMask2);
            p.EditInterfaceMask3 = toByte(EditInterfaceMask3, p.EditInterfaceMask3);
            p.ComboBoxUDPFrequency = toByte(ComboBoxUDPFrequency, p.ComboBoxUDPFrequency);
            p.ComboBoxAnalogOutPoints = toByte(ComboBoxAnalogOutPoints, p.ComboBoxAnalogOutPoints);
            p.ComboBoxAnalogOutTime = toByte(ComboBoxAnalogOutTime, p.ComboBoxAnalogOutTime);
            p.ResultSyncEnable = ResultSyncEnable.Checked;
            p.ResultSyncFalling = ResultSyncFalling.Checked;
            // Rising is always set to the opposite of Falling, because the form has a checkbox
            // only for Falling.
            p.ResultSyncRising = !ResultSyncFalling.Checked;
            p.MeasureSyncEnable = MeasureSyncEnable.Checked;
            p.MeasureSyncFalling = MeasureSyncFalling.Checked;
            p.MeasureSyncRising = !MeasureSyncFalling.Checked;
            p.AnalogSyncEnable = AnalogSyncEnable.Checked;
            p.AnalogSyncFalling = AnalogSyncFalling.Checked;
            p.AnalogSyncRising = !AnalogSyncFalling.Checked;
            p.AnalogSyncLevel = AnalogSyncLevel.Checked;
            // Writes the edited p back through the setter, so the changes reach rf.parameters
            // whether the getter hands out a copy or the same object. Nothing is sent to the
            // scanner at this step.
            rf.parameters = p;
        }

        private static byte toByte(Control c, byte old)
        {
            byte b;
            // Trimmed text that is a whole number from 0 to 255 is used, and anything else keeps
            // old. For example, " 42 " gives 42, while "300", "-1" or an empty field leave old
            // unchanged.
            return byte.TryParse(c.Text.Trim(), out b) ? b : old;
        }

        private void readBtn_Click(object sender, EventArgs e)
        {
            rf.ReadParameters();
            showParameters();
        }

        private void writeBtn_Click(object sender, EventArgs e)
        {
            // The fields are taken into rf.parameters first, so WriteParameters sends what is on
            // screen.
            takeParameters();
            rf.WriteParameters();
        }

        private void flushBtn_Click(object sender, EventArgs e)
        {
            // The fields are not taken first, so edits not yet written with writeBtn are left out
            // of this call.
            rf.FlushParameters();
        }

        private void defaultsBtn_Click(object sender, EventArgs e)
        {
            rf.SetDefaultParameters();
            // Reads from the scanner again so the fields show the values left by the defaults.
            readBtn_Click(sender, e);
        }

        private void angleBtn_Click(object sender, EventArgs e)
        {
            // Only the angle field is refreshed afterwards, and the other fields keep any
            // unwritten edits.
            rf.calculateAngle();
            angle.Text = rf.parameters.angle.ToString();
        }

        private void UCRF620SettingsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disconnects even if the scanner was already connected before this form opened.
            rf.Disconnect();
        }
    }
}
