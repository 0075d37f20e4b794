/*
 * Lists the sensors held by RF620Collection. The list is rebuilt each time the embedded search
 * control raises SearchEvent, and SenUpdate subscribers are notified afterwards. Each entry is
 * text: the serial number, a '*' if the sensor is connected, '::' and the IP address. The settings
 * menu handler and the selection handler parse that text back into a serial and an IP to look up
 * the RF620 again. The format written in OnNewSensors and the parsing in those handlers must
 * therefore stay in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Scanner.UC620
{
    public partial class UCSettings620 : UserControl
    {
        public delegate void SensorsUpdate(EventArgs e);
        public SensorsUpdate e;
        private event SensorsUpdate SensorUp;
        /// <summary>
        /// Holds the sensor last looked up by toolTipMaker, or null when that lookup found none.
        /// </summary>
        public RF620 rf;

        /// <summary>
        /// Custom accessors route subscriptions to the private SensorUp delegate, which
        /// OnNewSensors invokes.
        /// </summary>
        public event SensorsUpdate SenUpdate
        {
            add
            {
            SensorUp = (SensorsUpdate) Delegate.Combine(SensorUp, value);
            }
            remove
            {
            SensorUp = (SensorsUpdate) Delegate.Remove(SensorUp, value);
            }
        }

        public UCSettings620()
        {
            InitializeComponent();
            ucSearchRF620.SearchEvent += new RFProfiler_UC.UCSearchRF620.SearchEventDelegate(OnNewSensors);
        }
        /// <summary>
        /// Clears the list and refills it from RF620Collection.Instance.sensors. For example, a
        /// connected sensor with serial 1234 becomes "1234 *:: " followed by its ipAddr.
        /// </summary>
        public void OnNewSensors(Object sender, RFProfiler_UC.UCSearchRF620.SearchEventArgs e)
        {
            sensorsList.Items.Clear();

            String sens;
            foreach (RF620 sensor in RF620Collection.Instance.sensors)
            {
                sens = sensor.serialNumber.ToString();

                if (sensor.connected)
                    sens = sens + " *:: " + sensor.ipAddr;
                else
                    sens = sens + " :: " + sensor.ipAddr;

                sensorsList.Items.Add(sens);
            }

            // The null check skips the call when nobody has subscribed to SenUpdate.
            if(SensorUp != null)
                SensorUp(new EventArgs());
        }



        private void contextSensors_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
        }

        private void sensorsList_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sensorsList.SelectedItem == null)
                return;

            String ser = (String)sensorsList.SelectedItem;
            // Takes the text before '::' as the serial. For "1234 *:: abcd" that is "1234 *",
            // which the '*' branch cuts to "1234".
            ser = ser.Substring(0, ser.IndexOf("::")).Trim();
            if (ser.Contains("*"))
            {
                ser = ser.Remove(ser.IndexOf("*"));
                ser = ser.Trim();
            }

            String ip = (String)sensorsList.SelectedItem;
            // Starts three characters past '::' to skip ":: " and takes the rest. For "1234 *::
            // abcd", '::' sits at index 6 of 13 characters, so the length is 13-3-6 = 4, giving
            // "abcd".
            ip = ip.Substring(ip.IndexOf("::") + 3, ip.Length - 3 - (ip.IndexOf("::"))).Trim();

            // When getSensor returns null, no settings form is opened.
            RF620 rf = RF620Collection.Instance.getSensor(Int32.Parse(ser), ip);
            if (rf != null)
            {
                UCRF620SettingsForm settingsForm = new UCRF620SettingsForm(rf);
                settingsForm.Show();
            }
        }

        private static void showSettingsWindow(Object rf)
        {
            UCRF620SettingsForm settingsForm = new UCRF620SettingsForm((RF620)rf);
            settingsForm.Show();
        }

        private void sensorsList_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Runs on selection change and repeats the settings handler's parsing to show the sensor's
        /// description as the list's tooltip. The tooltip is cleared when nothing is selected.
        /// </summary>
        private void toolTipMaker(object sender, EventArgs e)
        {
            if (sensorsList.SelectedItem == null)
            {
                toolTipSensors.SetToolTip(sensorsList, "");
                return;
            }
                
            String ser = (String)sensorsList.SelectedItem;
            ser = ser.Substring(0, ser.IndexOf("::")).Trim();
            if (ser.Contains("*"))
            {
                ser = ser.Remove(ser.IndexOf("*"));
                ser = ser.Trim();
            }


            String ip = (String)sensorsList.SelectedItem;
            ip = ip.Substring(ip.IndexOf("::") + 3, ip.Length - 3 - (ip.IndexOf("::"))).Trim();

            // Writes the public rf field, so it always reflects the most recent lookup.
            rf = RF620Collection.Instance.getSensor(Int32.Parse(ser), ip);
            if (rf != null)
            {
                toolTipSensors.SetToolTip(sensorsList, rf.getDescription());
            }
        }  
        
        private void loadingSearch(object sender, EventArgs e)
        {
        }
    }
}
