/*
 * Runs sensor discovery through the shared SensorCollection singleton and mirrors its progress in
 * the dialog. The constructor subscribes three handlers to the singleton's discovery events, and
 * FormClosing removes them and stops any search still running. Each handler hands its work to the
 * UI thread through onUI. When the completion event arrives, the state text is reset and the
 * window closes itself if the sensor list is not empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Scanner;
using LannoVel.Properties;

namespace LannoVel
{
    /// <summary>
    /// Поиск датчика: перебирает порты, скорости и сетевые адреса из настроек
    /// (COMStart/COMEnd, IPAddrSTart/IPAddrEnd, BRateStart/BRateEnd), показывает ход поиска
    /// и останавливает его при закрытии. Найденный датчик окно берёт из SensorCollection.
    /// </summary>
    public partial class DiscoverForm : Form
    {
        private readonly bool startAtOnce;
        private readonly string stateStopped;
        private readonly string stateRunning;

        public DiscoverForm(bool start, int x, int y, string formName, string discoverGroup, string baudRate,
            string discover, string close, string state1, string state2)
        {
            InitializeComponent();
            startAtOnce = start;
            StartPosition = FormStartPosition.Manual;
            // Manual start position is required, or Windows Forms ignores Location; a caller point
            // of (100, 200) puts the dialog at (150, 250).
            Location = new Point(x + 50, y + 50);
            Text = formName;
            groupBox.Text = discoverGroup;
            discoverBtn.Text = discover;
            closeBtn.Text = close;
            stateStopped = state1;
            stateRunning = state2;
            stateLbl.Text = stateStopped;
            // Built once here, so settings changed while the dialog is open are not shown until it
            // is reopened.
            rangeLbl.Text = "COM " + Settings.Default.COMStart + ".." + Settings.Default.COMEnd +
                "   addr " + Settings.Default.IPAddrSTart + ".." + Settings.Default.IPAddrEnd +
                "   " + baudRate + " " + Settings.Default.BRateStart + ".." + Settings.Default.BRateEnd;

            // The singleton outlives this form, so these subscriptions must be undone in
            // FormClosing, or closed forms would keep receiving events.
            SensorCollection.Instance.discoverStatus += discoverStatus;
            SensorCollection.Instance.discoverInfo += discoverInfo;
            SensorCollection.Instance.discoverInfoSS += discoverInfoSS;
        }

        private void DiscoverForm_Shown(object sender, EventArgs e)
        {
            // Starting from Shown rather than the constructor means the window handle already
            // exists, so onUI can post the first updates.
            if (startAtOnce)
                discoverBtn_Click(sender, e);
        }

        private void discoverBtn_Click(object sender, EventArgs e)
        {
            // A non-null discoverThread means a search is already running, so a second click does
            // nothing.
            if (SensorCollection.Instance.discoverThread != null)
                return;
            stateLbl.Text = stateRunning;
            SensorCollection.Instance.discover(Settings.Default.COMStart, Settings.Default.COMEnd,
                Settings.Default.IPAddrSTart, Settings.Default.IPAddrEnd,
                Settings.Default.BRateStart, Settings.Default.BRateEnd, true);
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void DiscoverForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SensorCollection.Instance.discoverStatus -= discoverStatus;
            SensorCollection.Instance.discoverInfo -= discoverInfo;
            SensorCollection.Instance.discoverInfoSS -= discoverInfoSS;
            // Stops only a running search; closing an idle dialog just detaches the handlers.
            if (SensorCollection.Instance.discoverThread != null)
                SensorCollection.Instance.discoverStop();
        }

        // события приходят из потока поиска
        private void discoverStatus(double d, EventArgs e)
        {
            // Progress above 1 is capped: 0.42 gives 42, and 1.3 gives 100.
            onUI(delegate { progressBar.Value = (int)(Math.Min(1.0, d) * 100); });
        }

        private void discoverInfo(string s, EventArgs e)
        {
            onUI(delegate { infoLbl.Text = s; });
        }

        private void discoverInfoSS(EventArgs e)
        {
            onUI(delegate
            {
                stateLbl.Text = stateStopped;
                // датчик найден - окно поиска больше не нужно
                if (SensorCollection.Instance.sensorsList.Count > 0)
                    Close();
            });
        }

        private void onUI(MethodInvoker m)
        {
            // BeginInvoke needs a live handle, so updates arriving before the handle exists or
            // after disposal are dropped; posting does not block the search thread.
            if (IsHandleCreated && !IsDisposed)
                BeginInvoke(m);
        }
    }
}
