using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Scanner;
using Scanner.UC620;
using Xunit;
using static Tests.FormHelper;

namespace Tests
{
    /// <summary>
    /// Сканеры RF620 и элемент UCSettings620 против двух заглушек сканера (127.0.0.1, 127.0.0.2).
    /// </summary>
    public class ScannerTests : IDisposable
    {
        /// <summary>
        /// One process per address, in the order started; Dispose ends each of them.
        /// </summary>
        readonly Process[] scanners;

        public ScannerTests()
        {
            Environment.SetEnvironmentVariable("RF620_HOSTS", "127.0.0.1,127.0.0.2");
            scanners = new[] { "127.0.0.1 --serial 620001", "127.0.0.2 --serial 620002" }
                .Select(a => StandIn.Start("rf620_standin.py", "--ip " + a)).ToArray();
        }

        public void Dispose()
        {
            foreach (Process p in scanners)
            {
                p.Kill();
                p.WaitForExit();
            }
        }

        /// <summary>Элемент на форме после поиска.</summary>
        static UCSettings620 Searched(Form form)
        {
            UCSettings620 uc = new UCSettings620();
            form.Controls.Add(uc);
            // Shown first so the control has a window handle before the search fills its list.
            form.Show();
            Get<RFProfiler_UC.UCSearchRF620>(uc, "ucSearchRF620").Search();
            // Waits until both scanners are listed; 5 is the limit given to Until.
            Until(() => Get<ListBox>(uc, "sensorsList").Items.Count == 2, 5);
            return uc;
        }

        static RF620 Connected(int serial, string ip)
        {
            // Single throws unless exactly one found sensor has this serial and address, so a
            // duplicate or a missing scanner stops the test here.
            RF620 rf = RF620Collection.Instance.sensors.Single(s => s.serialNumber == serial && s.ipAddr == ip);
            rf.Connect();
            Assert.True(rf.connected);
            return rf;
        }

        [Fact]
        public void SearchListsTheScannersWithTheirDescription()
        {
            using (Form form = new Form())
            {
                UCSettings620 uc = Searched(form);
                ListBox list = Get<ListBox>(uc, "sensorsList");
                // Entries read "serial :: address"; sorting makes the check independent of the
                // order in which the scanners answered.
                Assert.Equal(new[] { "620001 :: 127.0.0.1", "620002 :: 127.0.0.2" }, list.Items.Cast<string>().OrderBy(s => s));

                list.SelectedItem = "620002 :: 127.0.0.2";
                // Pump lets the selection handlers run; they fill the tooltip and set uc.rf to the
                // chosen scanner.
                Pump();
                Assert.StartsWith("Serial: 620002\nFirmware: 105\nMac addr.: ", Get<ToolTip>(uc, "toolTipSensors").GetToolTip(list));
                Assert.Equal(620002, uc.rf.serialNumber);
            }
        }

        [Fact]
        public void SettingsWindowReadsWritesAndRestoresTheDefaults()
        {
            using (Form form = new Form())
            {
                UCSettings620 uc = Searched(form);
                Get<ListBox>(uc, "sensorsList").SelectedItem = "620001 :: 127.0.0.1";
                Handle(uc, "settingsToolStripMenuItem_Click");
                // The menu handler opens the settings window, and Single requires that exactly one
                // is open.
                UCRF620SettingsForm settings = Application.OpenForms.OfType<UCRF620SettingsForm>().Single();
                Assert.Equal("27", Get<TextBox>(settings, "level").Text);
                Assert.Equal("255", Get<TextBox>(settings, "EditInterfaceMask0").Text);

                // Only a non-zero result is checked here; the value is kept to compare after the
                // invalid entry below.
                Handle(settings, "angleBtn_Click");
                string angle = Get<TextBox>(settings, "angle").Text;
                Assert.NotEqual("0", angle);

                Get<TextBox>(settings, "level").Text = "40";
                Get<TextBox>(settings, "EditUDPIP0").Text = "127";
                Get<CheckBox>(settings, "MeasureSyncFalling").Checked = true;
                // неверное число оставляет прежнее значение
                Get<TextBox>(settings, "integration").Text = "12x";
                Get<TextBox>(settings, "EditUDPPort").Text = "6o23";
                Get<TextBox>(settings, "angle").Text = "4O";
                // Write sends the form values and flush follows; level is then changed locally, so
                // the read below must bring 40 back from the scanner.
                Handle(settings, "writeBtn_Click");
                Handle(settings, "flushBtn_Click");
                Get<TextBox>(settings, "level").Text = "1";
                Handle(settings, "readBtn_Click");
                Assert.Equal("40", Get<TextBox>(settings, "level").Text);
                Assert.Equal("127", Get<TextBox>(settings, "EditUDPIP0").Text);
                Assert.True(Get<CheckBox>(settings, "MeasureSyncFalling").Checked);
                // The rejected entries kept their earlier values: integration 127, UDP port 6003
                // and the measured angle.
                Assert.Equal("127", Get<TextBox>(settings, "integration").Text);
                Assert.Equal("6003", Get<TextBox>(settings, "EditUDPPort").Text);
                Assert.Equal(angle, Get<TextBox>(settings, "angle").Text);

                // Defaults brings level back to 27 and clears the falling-edge sync.
                Handle(settings, "defaultsBtn_Click");
                Assert.Equal("27", Get<TextBox>(settings, "level").Text);
                Assert.False(Get<CheckBox>(settings, "MeasureSyncFalling").Checked);
                settings.Close();
            }
        }

        [Fact]
        public void ProfileOverTcp()
        {
            RF620 rf = Connected(620001, "127.0.0.1");
            Core.Profiles.Profile p = rf.GetProfile();
            Assert.Equal(1024, p.points.Count);
            Assert.Equal(0, p.points[0].X, 1);
            Assert.Equal(700, p.points[1023].X, 1);
            // Every y lies between 149 and 150 + 700 * tan(10°) + 61, about 334.4.
            Assert.All(p.points, q => Assert.InRange(q.Y, 149, 150 + 700 * Math.Tan(Math.PI / 18) + 61));
            rf.Disconnect();
        }

        [Fact]
        public void ProfileOverUdp()
        {
            RF620 rf = Connected(620002, "127.0.0.2");
            rf.ReadParameters();
            rf.parameters.EditUDPIP0 = 127;
            rf.parameters.EditUDPIP1 = 0;
            rf.parameters.EditUDPIP2 = 0;
            rf.parameters.EditUDPIP3 = 1;
            rf.parameters.EditUDPPort = 6007;
            rf.WriteParameters();
            rf.ConnectUDP();
            // Called with an empty string; the UDP profile has the same 1024 points, reaching x
            // 700.
            Core.Profiles.Profile p = rf.GetProfileUDP("");
            Assert.Equal(1024, p.points.Count);
            Assert.Equal(700, p.points[1023].X, 1);
            rf.DisconnectUDP();
            rf.Disconnect();
            // без связи параметры не читаются, прежние остаются
            Assert.False(rf.ReadParameters());
            Assert.Equal(6007, rf.parameters.EditUDPPort);
        }

        [Fact]
        public void ImageShowsTheLaserLine()
        {
            RF620 rf = Connected(620001, "127.0.0.1");
            System.Drawing.Bitmap img = rf.GetImage();
            Assert.Equal(640, img.Width);
            Assert.Equal(512, img.Height);
            // Every 64th column of the 640 by 512 image must have at least one pixel with red 255
            // somewhere in its 512 rows.
            for (int col = 0; col < 640; col += 64)
                Assert.Contains(Enumerable.Range(0, 512), row => img.GetPixel(col, row).R == 255);
            rf.Disconnect();
        }
    }
}
