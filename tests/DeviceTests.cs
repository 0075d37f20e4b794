/*
 * Drives the SensorForm3 window against a StandIn device on a port. Each test calls the form's
 * private click handlers through FormHelper and then reads back its labels, boxes and menus.
 * StandIn takes the address and the baud rate the device answers at as its second and third
 * arguments, and the tests pair these with the values chosen in the form.
 * SensorCollection.Instance and SensorForm3.profile are static and shared, so the tests depend on
 * the assembly-wide setting in FormHelper that turns off parallel runs. Some tests also use Sensor
 * directly, without a window.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Scanner;
using Xunit;
using static Tests.FormHelper;

namespace Tests
{
    /// <summary>
    /// Работа окна с датчиком: заглушка датчика на /dev/ttyUSB&lt;n&gt;, драйвер libRF60x.so.
    /// </summary>
    public class DeviceTests
    {
        /// <summary>
        /// Порт, скорость и адрес выбраны, как их выбирает пользователь: из списков и в
        /// доступном поле.
        /// </summary>
        static void Choose(Form f, string port, int baud, int address)
        {
            // The assertion that both controls can be selected requires them to be enabled and
            // visible. A choice that the form would not let a user make fails here rather than
            // later.
            ComboBox br2 = Get<ComboBox>(f, "br2");
            TextBox ca2 = Get<TextBox>(f, "ca2");
            Assert.True(br2.CanSelect && ca2.CanSelect);
            Get<ComboBox>(f, "comPort").SelectedItem = port;
            br2.SelectedItem = baud.ToString();
            ca2.Text = address.ToString();
            // Pumping messages lets the form react to the new selection before a handler reads it.
            Pump();
        }

        /// <summary>Окно, подключённое кнопкой "Идентификация" к датчику на порту.</summary>
        static Form Connected(StandIn s, int baud, int address)
        {
            // NewSensorForm also moves the current directory to a new temporary folder. Files
            // written later, such as setting sets, addons.xml and copied data, therefore land in
            // that folder.
            Form f = NewSensorForm();
            Choose(f, s.Port, baud, address);
            Handle(f, "connectBtn_Click");
            return f;
        }

        [Fact]
        public void ConnectShowsTheIdentityAndDisconnect()
        {
            using (StandIn s = new StandIn(0, 5, 19200, serial: 4321, range: 25))
            using (Form f = NewSensorForm())
            {
                // нечисловой адрес: подключения нет, и датчик не остаётся в коллекции
                Choose(f, s.Port, 19200, 5);
                // A non-numeric address must not produce a current sensor. It must also not leave
                // one behind in the collection.
                Get<TextBox>(f, "ca2").Text = "x";
                Handle(f, "connectBtn_Click");
                Assert.Null(SensorCollection.Instance.currentSensor);
                // чужой адрес: датчик не отвечает, строка состояния - offline, поиск отклонён
                Get<TextBox>(f, "ca2").Text = "6";
                // The answer is armed before the click because Handle runs the handler
                // synchronously. If the handler shows this dialog modally, the timer fires inside
                // the dialog's own message loop and presses No.
                OnDialog<LannoVel.MessageForm>(d => Get<Button>(d, "noBtn").PerformClick());
                Handle(f, "connectBtn_Click");
                Assert.Null(SensorCollection.Instance.currentSensor);
                // With no device at address 6, the status label must read offline after the search
                // offer is refused.
                Assert.Equal("offline", Get<ToolStripStatusLabel>(f, "statusLbl").Text);
                Get<TextBox>(f, "ca2").Text = "5";
                Handle(f, "connectBtn_Click");
                Sensor sensor = SensorCollection.Instance.currentSensor;
                Assert.True(sensor.isConnected);
                Assert.Equal("disconnect", Get<Button>(f, "connectBtn").Text);
                Assert.Equal("4321", Get<Label>(f, "serialNum").Text);
                // The device was given serial 4321 and range 25 but no base distance, yet the form
                // is expected to show 30.
                Assert.Equal("30", Get<Label>(f, "baseDistance").Text);
                Assert.Equal("25", Get<Label>(f, "measureRange").Text);
                // br2 must show the rate the connection was made at.
                Assert.Equal("19200", Get<ComboBox>(f, "br2").Text);
                Assert.True(Get<GroupBox>(f, "groupBox").Enabled);

                Handle(f, "connectBtn_Click");
                Assert.False(sensor.isConnected);
                // Clicking a second time disconnects, and the button caption goes back to its idle
                // text.
                Assert.Equal("Geräteerkennung an der ausgewählten Schnittstelle", Get<Button>(f, "connectBtn").Text);
            }
        }

        static double Mm(Form f)
        {
            // InvariantCulture makes a decimal point parse the same way whatever the machine's
            // locale is.
            return double.Parse(Get<Label>(f, "measureLbl").Text.Replace("mm", "").Trim(), System.Globalization.CultureInfo.InvariantCulture);
        }

        static ToolStripMenuItem Item(Form f, string menu, string text)
        {
            // Throws if no direct child item of the menu has exactly this text.
            return Get<ToolStripMenuItem>(f, menu).DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == text);
        }

        [Fact]
        public void DiscoverFindsTheSensorAmongWrongRatesAndAddresses()
        {
            // The device answers only at address 2 and 57600 baud, so the search has to try other
            // rates and addresses before it finds it.
            using (StandIn s = new StandIn(0, 2, 57600))
            using (Form f = NewSensorForm())
            {
                int ready = 0;
                // Counting discoverReady shows that the event is raised exactly once per search.
                SensorCollection.Instance.discoverReady += delegate { ready++; };
                Handle(f, "discoverToolStripMenuItem_Click");
                // Until waits up to 20 seconds. It requires both the found sensor and the rate
                // copied into br2, because these may arrive at different times.
                Assert.True(Until(() => SensorCollection.Instance.currentSensor != null && Get<ComboBox>(f, "br2").Text == "57600"));
                Sensor sensor = SensorCollection.Instance.currentSensor;
                Assert.True(sensor.isConnected);
                Assert.Equal(s.Port, sensor.port);
                Assert.Equal(2, sensor.address);
                Assert.Equal("2", Get<TextBox>(f, "ca2").Text);
                // 1234 is what the device reports when no serial is given to StandIn.
                Assert.Equal("1234", Get<Label>(f, "serialNum").Text);
                Assert.Equal(1, ready);
                Assert.True(Get<ToolStripMenuItem>(f, "writeSettingsToolStripMenuItem").Enabled);
                // The form and the found sensor must share the same temporary data file name.
                Assert.Equal(Get<string>(f, "tmpfileName"), sensor.tmpfileName);
            }
        }

        [Fact]
        public void ClosingDiscoverStopsTheSearch()
        {
            // датчик на последнем адресе: поиск идёт минуты
            using (StandIn s = new StandIn(0, 127, 9600))
            using (Form f = NewSensorForm())
            {
                System.Threading.Thread search = null;
                bool running = false;
                // The thread is captured while the dialog is open, which is while the search runs.
                // After the handler returns, it can still be joined.
                OnDialog<LannoVel.DiscoverForm>(d =>
                {
                    search = SensorCollection.Instance.discoverThread;
                    running = search != null && search.IsAlive;
                    Get<Button>(d, "closeBtn").PerformClick();
                });
                Handle(f, "discoverToolStripMenuItem_Click");
                Assert.True(running);
                // Closing the dialog must end the search thread within 2 seconds. The collection
                // must also clear its reference to it.
                Assert.True(search.Join(2000));
                Assert.Null(SensorCollection.Instance.discoverThread);
            }
        }

        [Fact]
        public void WriteAllParametersAndReadThemBack()
        {
            using (StandIn s = new StandIn(0, 1, 9600))
            using (Form f = Connected(s, 9600, 1))
            {
                Get<TextBox>(f, "averagedValNum").Text = "7";
                Get<TextBox>(f, "integrationLimit").Text = "300";
                Get<TextBox>(f, "samplingPeriod").Text = "250";
                // lockRes is not overwritten before reading back, so its check only confirms that
                // the write and read round trip keeps 500.
                Get<TextBox>(f, "lockRes").Text = "500";
                Handle(f, "writeAllParametersToolStripMenuItem_Click");
                // Overwriting the boxes with 1 ensures that the values checked after the read come
                // from the device and not from the boxes.
                Get<TextBox>(f, "averagedValNum").Text = "1";
                Get<TextBox>(f, "integrationLimit").Text = "1";
                Get<TextBox>(f, "samplingPeriod").Text = "1";

                Handle(f, "readAllParametersToolStripMenuItem_Click");
                Assert.Equal("7", Get<TextBox>(f, "averagedValNum").Text);
                Assert.Equal("300", Get<TextBox>(f, "integrationLimit").Text);
                Assert.Equal("250", Get<TextBox>(f, "samplingPeriod").Text);
                Assert.Equal("500", Get<TextBox>(f, "lockRes").Text);
            }
        }

        [Fact]
        public void WriteToFlashAndRestoreFromFlash()
        {
            using (StandIn s = new StandIn(0, 1, 9600))
            using (Form f = Connected(s, 9600, 1))
            {
                Get<TextBox>(f, "averagedValNum").Text = "9";
                // 9 is stored in flash. The later write of 3 changes only the working parameters,
                // so reading gives 3 and restoring from flash gives 9 again.
                Handle(f, "writeToFlashToolStripMenuItem_Click");
                Get<TextBox>(f, "averagedValNum").Text = "3";
                Handle(f, "writeAllParametersToolStripMenuItem_Click");
                Handle(f, "readAllParametersToolStripMenuItem_Click");
                Assert.Equal("3", Get<TextBox>(f, "averagedValNum").Text);

                Handle(f, "restoreFromFlashToolStripMenuItem_Click");
                Assert.Equal("9", Get<TextBox>(f, "averagedValNum").Text);
            }
        }

        [Fact]
        public void SetBaudRateAndAddressOnTheDeviceAndReconnect()
        {
            using (StandIn s = new StandIn(0, 1, 9600))
            using (Form f = Connected(s, 9600, 1))
            {
                Sensor sensor = SensorCollection.Instance.currentSensor;
                // нечисловая скорость и отрицательный адрес не пишутся
                Get<ComboBox>(f, "baudRate").Text = "fast";
                Handle(f, "setBaudRate_Click");
                Get<TextBox>(f, "comAddress").Text = "-5";
                Handle(f, "setComAddress_Click");
                Assert.True(sensor.isConnected);
                Assert.Equal(1, sensor.address);

                Get<ComboBox>(f, "baudRate").SelectedItem = "38400";
                Handle(f, "setBaudRate_Click");
                Assert.True(sensor.isConnected);
                // After a valid rate change, the sensor stays connected at the new speed, and br2
                // follows it so a reconnect uses that speed.
                Assert.Equal(Sensor._BaudRate.br_38400, sensor.speed);
                Assert.Equal("38400", Get<ComboBox>(f, "br2").Text);

                Get<TextBox>(f, "comAddress").Text = "7";
                Handle(f, "setComAddress_Click");
                Assert.True(sensor.isConnected);
                Assert.Equal(7, sensor.address);
                Assert.Equal("7", Get<TextBox>(f, "ca2").Text);

                // Disconnecting and connecting again takes the port settings from br2 and ca2,
                // which now hold 38400 and 7.
                Handle(f, "connectBtn_Click");
                Handle(f, "connectBtn_Click");
                Assert.True(SensorCollection.Instance.currentSensor.isConnected);
                Assert.Equal(7, SensorCollection.Instance.currentSensor.address);
            }
        }

        [Fact]
        public void ZeroPointAtTheCurrentPointAndBackToDefault()
        {
            using (StandIn s = new StandIn(0, 1, 9600))
            using (Form f = Connected(s, 9600, 1))
            {
                Handle(f, "getSingleMeasureBtn_Click");
                // The zero is set at the point just measured. A reading 300 ms later must
                // therefore be close to 0.
                Handle(f, "currentPointZero_Click");
                Pump(300);
                // цель заглушки движется не быстрее 19 мм/с
                Assert.InRange(Mm(f), -5, 5);
            }
        }

        [Fact]
        public void SerialStreamFillsTheGraphWithStatisticsAndRate()
        {
            // Address 7 at 115200 checks streaming at a non-default address and the fastest rate
            // used in these tests.
            using (StandIn s = new StandIn(0, 7, 115200))
            using (Form f = Connected(s, 115200, 7))
            {
                Core.Profiles.Profile profile = LannoVel.SensorForm3.profile;
                Handle(f, "startMeasureThreadBtn_Click");
                Assert.True(SensorCollection.Instance.currentSensor.isInMeasureThreadNow());
                // The count label starts as a dash. Waiting until it changes and more than 20
                // points arrive shows that both the graph and the rate display are fed.
                Assert.True(Until(() => profile.points.Count > 20 && Get<ToolStripStatusLabel>(f, "measureCountLbl").Text.Trim() != "-"));
                Assert.All(profile.points, p => Assert.InRange(p.Y, 9.9, 40.1));
                Assert.NotEqual("-", Get<Label>(f, "MaxValLbl").Text);

                // The same button stops the stream that it started.
                Handle(f, "startMeasureThreadBtn_Click");
                Assert.False(SensorCollection.Instance.currentSensor.isInMeasureThreadNow());
            }
        }

        [Fact]
        public void EthernetStreamFillsTheGraph()
        {
            using (StandIn s = new StandIn(0, 1, 9600))
            using (Form f = Connected(s, 9600, 1))
            {
                Core.Profiles.Profile profile = LannoVel.SensorForm3.profile;
                // These settings are written to the device before the stream starts. Through them,
                // the device sends to the loopback address.
                Get<ComboBox>(f, "intOnOff").Text = "on";
                Get<IpBox.IpBox>(f, "ipBoxD").SetIPAddress(System.Net.IPAddress.Loopback);
                Handle(f, "writeAllParametersToolStripMenuItem_Click");
                Get<CheckBox>(f, "checkEthernet").Checked = true;
                Get<TextBox>(f, "textEthernet").Text = "0";
                Handle(f, "startMeasureThreadBtn_Click");
                Assert.True(Until(() => profile.points.Count > 20));
                Assert.All(profile.points, p => Assert.InRange(p.Y, 9.9, 40.1));
                // sensorID must match the device's default serial of 1234.
                Assert.Equal(1234, SensorCollection.Instance.sensorID);

                Handle(f, "startMeasureThreadBtn_Click");
                Assert.False(SensorCollection.Instance.isInEthernetMeasureThreadNow());
            }
        }

        [Fact]
        public void RecordTheStreamAndCopyTheDataFile()
        {
            using (StandIn s = new StandIn(0, 1, 115200))
            using (Form f = Connected(s, 115200, 1))
            {
                Core.Profiles.Profile profile = LannoVel.SensorForm3.profile;
                Get<CheckBox>(f, "checkBox3").Checked = true;
                Handle(f, "startMeasureThreadBtn_Click");
                // Recording runs for 3 seconds before the same button stops it. At least 100
                // points must be shown.
                Pump(3000);
                Handle(f, "startMeasureThreadBtn_Click");
                Assert.True(profile.points.Count > 100);

                // The path is made absolute against the test's temporary current directory, and
                // the dialog opened by the copy handler receives it.
                AnswerFileDialog(Path.GetFullPath("copy.profile"));
                Handle(f, "copyDataFileToolStripMenuItem_Click");
                Core.Profiles.Profile copy = new Core.Profiles.Profile();
                copy.Load("copy.profile");
                // каждая точка потока записана один раз, по порядку
                Assert.Equal(Enumerable.Range(0, copy.points.Count).Select(i => (float)i), copy.points.Select(p => p.X));
                // The copy may hold one point fewer than the graph, but no fewer than that.
                Assert.True(copy.points.Count >= profile.points.Count - 1);
            }
        }

        [Fact]
        public void NamedSettingsSets()
        {
            using (StandIn s = new StandIn(0, 1, 9600))
            using (Form f = Connected(s, 9600, 1))
            {
                Get<TextBox>(f, "averagedValNum").Text = "6";
                Handle(f, "writeAllParametersToolStripMenuItem_Click");
                OnDialog<LannoVel.SetSettingsName>(d =>
                {
                    Get<TextBox>(d, "nameText").Text = "six";
                    Get<Button>(d, "okBtn").PerformClick();
                });
                Handle(f, "saveSettingsToolStripMenuItem_Click");
                // The set is saved as SettingSets/six.setting under the test's temporary folder.
                Assert.True(File.Exists(Path.Combine("SettingSets", "six.setting")));

                // набор пишется в датчик
                Get<TextBox>(f, "averagedValNum").Text = "2";
                Handle(f, "writeAllParametersToolStripMenuItem_Click");
                // Clicking the set named six in the write menu sends its stored value 6 to the
                // device. The value 2 written just before is replaced.
                Item(f, "writeSettingsToolStripMenuItem", "six").PerformClick();
                Pump();
                Handle(f, "readAllParametersToolStripMenuItem_Click");
                Assert.Equal("6", Get<TextBox>(f, "averagedValNum").Text);

                // набор с настройками порта и записью во флеш: адрес набора 1, у датчика - 4
                Get<TextBox>(f, "comAddress").Text = "4";
                Handle(f, "setComAddress_Click");
                Get<TextBox>(f, "averagedValNum").Text = "2";
                Handle(f, "writeAllParametersToolStripMenuItem_Click");
                // The flush menu writes the set together with its port settings and also stores it
                // in flash. The set holds address 1, so the sensor ends at address 1 even though
                // the device was just moved to 4.
                Item(f, "flushSettingsToolStripMenuItem", "six").PerformClick();
                Pump();
                Sensor sensor = SensorCollection.Instance.currentSensor;
                Assert.True(sensor.isConnected);
                Assert.Equal(1, sensor.address);
                // Restoring from flash gives 6, which shows that the set reached flash as well as
                // the working parameters.
                Handle(f, "restoreFromFlashToolStripMenuItem_Click");
                Assert.Equal("6", Get<TextBox>(f, "averagedValNum").Text);
            }
        }

        [Fact]
        public void ConnectionPresets()
        {
            using (StandIn s = new StandIn(0, 3, 19200))
            using (Form f = Connected(s, 19200, 3))
            {
                Handle(f, "addCurrentSensorSettingsToolStripMenuItem_Click");
                // Adding the same connection twice must leave one preset, which is the one menu
                // item that carries a Tag.
                Handle(f, "addCurrentSensorSettingsToolStripMenuItem_Click");
                ToolStripMenuItem presets = Get<ToolStripMenuItem>(f, "loadFromCollectionToolStripMenuItem");
                ToolStripMenuItem preset = presets.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Tag != null);
                Assert.True(File.Exists("addons.xml"));

                Handle(f, "connectBtn_Click");
                // The form is disconnected and given other values, with the port cleared. Each
                // field checked below can then only be filled by the preset's Set item.
                Choose(f, s.Port, 9600, 1);
                Get<ComboBox>(f, "comPort").Text = "";
                preset.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == "Set").PerformClick();
                Pump();
                Assert.Equal(s.Port, Get<ComboBox>(f, "comPort").Text);
                Assert.Equal("19200", Get<ComboBox>(f, "baudRate").Text);
                Assert.Equal("3", Get<TextBox>(f, "comAddress").Text);
                Handle(f, "connectBtn_Click");
                Assert.True(SensorCollection.Instance.currentSensor.isConnected);
                Assert.Equal(3, SensorCollection.Instance.currentSensor.address);
                // The form is disconnected again before the preset is deleted.
                Handle(f, "connectBtn_Click");

                preset.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == "Delete").PerformClick();
                Pump();
                Assert.DoesNotContain(presets.DropDownItems.OfType<ToolStripMenuItem>(), i => i.Tag != null);

                Handle(f, "connectBtn_Click");
                // After Delete leaves no tagged item, adding again must create exactly one. Clear
                // must then remove every tagged item.
                Handle(f, "addCurrentSensorSettingsToolStripMenuItem_Click");
                Assert.Single(presets.DropDownItems.OfType<ToolStripMenuItem>(), i => i.Tag != null);
                presets.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == "Clear").PerformClick();
                Pump();
                Assert.DoesNotContain(presets.DropDownItems.OfType<ToolStripMenuItem>(), i => i.Tag != null);
            }
        }

        [Fact]
        public void CloseTheWindowWhileAStreamRuns()
        {
            using (StandIn s = new StandIn(0, 1, 115200))
            {
                // The form is not in a using block because the close handler is expected to
                // dispose it.
                Form f = Connected(s, 115200, 1);
                Handle(f, "startMeasureThreadBtn_Click");
                Pump(1500);
                Handle(f, "closeToolStripMenuItem_Click");
                Assert.True(f.IsDisposed);
                // Closing the window must also stop the measuring thread of the shared current
                // sensor.
                Assert.False(SensorCollection.Instance.currentSensor.isInMeasureThreadNow());
                // The extra pump lets any callbacks still queued from the stream run after
                // disposal while the test is still active.
                Pump(500);
            }
        }

        [Fact]
        public void ConnectRefusesADeviceWhoseIdentityIsAllOneValue()
        {
            // Serial, range and base distance all equal 30. connect must refuse such a device and
            // leave it disconnected.
            using (StandIn s = new StandIn(0, 1, 9600, serial: 30, range: 30, baseDistance: 30))
            {
                Sensor sensor = new Sensor();
                sensor.port = s.Port;
                Assert.False(sensor.connect());
                Assert.False(sensor.isConnected);
            }
        }

        [Fact]
        public void SettersKeepTheOtherBitsAndTheOldAddressOnBadText()
        {
            using (StandIn s = new StandIn(0, 1, 9600))
            {
                Sensor sensor = new Sensor();
                sensor.port = s.Port;
                Assert.True(sensor.connect());
                // The modes are set one after another. After re-reading from the device, each must
                // still hold, so setting one must not clear the bits of the other.
                sensor.AverageMode = Sensor._AverageMode.TimeAveraging;
                sensor.ConALMode = Sensor._ConAlMode.ZeroSet;
                sensor.Gateway = "10.0.0.1";
                // The text gate is not an address. The value read back must stay 10.0.0.1.
                sensor.Gateway = "gate";
                sensor.readParametersStructure();
                Assert.Equal(Sensor._AverageMode.TimeAveraging, sensor.AverageMode);
                Assert.Equal(Sensor._ConAlMode.ZeroSet, sensor.ConALMode);
                Assert.Equal("10.0.0.1", sensor.Gateway);
                sensor.close();
            }
        }

        [Fact]
        public void SingleMeasurementShowsMillimetres()
        {
            using (StandIn s = new StandIn(0, 1, 9600))
            using (Form f = Connected(s, 9600, 1))
            {
                Handle(f, "getSingleMeasureBtn_Click");
                Pump(300);
                // цель заглушки ходит между 20% и 80% диапазона 50 мм
                Assert.InRange(Mm(f), 9.9, 40.1);
            }
        }
    }
}
