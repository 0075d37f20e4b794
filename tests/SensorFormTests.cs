/*
 * Exercises the sensor configuration form, and the profile it draws, through its event handlers
 * and controls. NewSensorForm builds each form, Handle calls a named handler, Get reads a member
 * by name, and Pump runs after a change before its effects are checked. The profile is a static
 * field of the form class, so points added by a test are the ones the form works on. Port settings
 * typed before closing are read by the next form. File import and export get their paths through
 * AnswerFileDialog.
 */
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Core.Profiles;
using Core.Structure;
using Xunit;
using static Tests.FormHelper;

namespace Tests
{
    public class SensorFormTests
    {
        [Fact]
        public void StartShowsCaptionsTabsAndPorts()
        {
            using (Form f = NewSensorForm())
            {
                // The caption, the four tab titles and the sampling modes are fixed text, while
                // the port list must equal what the system reports at that moment.
                Assert.Equal("Device Configuration", f.Text);
                Assert.Equal(new[] { "RS422/485", "CAN", "Ethernet", "Analog Curent Interface,0-20mA or 4-20mA" },
                    new[] { "tbRS", "tbCAN", "tbEthernet", "tbAnalog" }.Select(n => Get<TabPage>(f, n).Text));
                Assert.Equal(SerialPort.GetPortNames(), Get<ComboBox>(f, "comPort").Items.Cast<string>());
                Assert.Equal(new[] { "Time-controlled", "Trigger-controlled" }, Get<ComboBox>(f, "samplingMode").Items.Cast<string>());
                Assert.Equal("capacity", Get<Button>(f, "setCapacity").Text);
            }
        }

        [Fact]
        public void CloseSavesPortSettingsForTheNextStart()
        {
            // Not in a using block: closing through the menu must dispose the form, which the next
            // assert checks.
            Form f = NewSensorForm();
            Get<ComboBox>(f, "comPort").Text = "ttyUSB7";
            Get<ComboBox>(f, "br2").SelectedItem = "115200";
            Get<TextBox>(f, "ca2").Text = "5";
            Get<TextBox>(f, "capacityText").Text = "777";
            Handle(f, "closeToolStripMenuItem_Click");
            Assert.True(f.IsDisposed);

            // A new form shows the values typed before closing, including the port name ttyUSB7.
            using (Form g = NewSensorForm())
            {
                Assert.Equal("ttyUSB7", Get<ComboBox>(g, "comPort").Text);
                Assert.Equal("115200", Get<ComboBox>(g, "br2").Text);
                Assert.Equal("5", Get<TextBox>(g, "ca2").Text);
                Assert.Equal("777", Get<TextBox>(g, "capacityText").Text);
            }
        }

        [Fact]
        public void AboutBoxOpens()
        {
            using (Form f = NewSensorForm())
            {
                // The about box opens as a separate form; the test finds it through
                // Application.OpenForms and closes it.
                Handle(f, "aboutRF60xspToolStripMenuItem_Click");
                Form about = Application.OpenForms.OfType<LannoVel.RAboutBox>().Single();
                Assert.Contains("LannoVel", about.Text);
                about.Close();
            }
        }

        [Fact]
        public void ImportInvertAndExportProfileFiles()
        {
            using (Form f = NewSensorForm())
            {
                // The form's static profile is the one that import and invert change.
                Profile profile = LannoVel.SensorForm3.profile;
                // One tab-separated x and y pair per line, written to the working directory.
                File.WriteAllText("in.txt", "1\t2\n2\t6.5\n3\t4\n");
                // The path is given before the handler that asks for a file.
                AnswerFileDialog(Path.GetFullPath("in.txt"));
                Handle(f, "bImport_Click");
                Assert.Equal(new float[] { 2, 6.5f, 4 }, profile.points.Select(p => p.Y));
                // Import enables the Invert button.
                Assert.True(Get<Button>(f, "bInvert").Enabled);

                Handle(f, "bInvert_Click");
                // Invert mirrors y between its minimum and maximum: with 2 and 6.5, each y becomes
                // 8.5 - y, so 4 turns into 4.5.
                Assert.Equal(new float[] { 6.5f, 2, 4.5f }, profile.points.Select(p => p.Y));

                AnswerFileDialog(Path.GetFullPath("out.profile"));
                Handle(f, "bExport_Click");
                Profile back = new Profile();
                // The exported file loads with the same y values.
                back.Load("out.profile");
                Assert.Equal(new float[] { 6.5f, 2, 4.5f }, back.points.Select(p => p.Y));

                AnswerFileDialog(Path.GetFullPath("out.profile"));
                Handle(f, "bImport_Click");
                // Importing the .profile file brings the x values 1, 2, 3 back as well.
                Assert.Equal(new float[] { 1, 2, 3 }, profile.points.Select(p => p.X));
            }
        }

        [Fact]
        public void GraphOptions()
        {
            using (Form f = NewSensorForm())
            {
                Profile profile = LannoVel.SensorForm3.profile;
                // наибольшие значения - в отбрасываемом начале
                for (int i = 0; i < 10; i++)
                    profile.AddPoint(new Point2D(i, 31.5f - i * 1.5f, 0));

                Get<TextBox>(f, "capacityText").Text = "4";
                // A capacity of 4 keeps only the last four points, y 22.5, 21, 19.5 and 18, and
                // the maximum comes from them: 22.5, not 31.5.
                Handle(f, "setCapacity_Click");
                Assert.Equal(4u, profile.capacity);
                Assert.Equal(4, profile.points.Count);
                Assert.Equal(4, profile.list.Count);
                Assert.Equal(22.5f, profile.maxPoint.Y);
                // At capacity each new point pushes out the oldest: adding 20 drops 22.5, adding 1
                // drops 21.
                profile.AddPoint(new Point2D(0, 20, 0));
                Assert.Equal(new float[] { 21, 19.5f, 18, 20 }, profile.points.Select(p => p.Y));
                profile.AddPoint(new Point2D(0, 1, 0));
                Assert.Equal(new float[] { 19.5f, 18, 20, 1 }, profile.points.Select(p => p.Y));

                // The digit count chosen in the list is stored once Pump has run.
                Get<ComboBox>(f, "dCapacity").SelectedItem = "4";
                Pump();
                Assert.Equal(4, Get<int>(f, "digitCapacity"));

                ZedGraph.ZedGraphControl zg = Get<ZedGraph.ZedGraphControl>(f, "zedGraph");
                Get<CheckBox>(f, "checkBox1").Checked = false;
                Pump();
                // Unchecking checkBox1 hides the x major grid.
                Assert.False(zg.GraphPane.XAxis.MajorGrid.IsVisible);

                Get<CheckBox>(f, "checkBox2").Checked = false;
                Pump();
                // Unchecking checkBox2 turns on automapping; the y axis then ends at the largest
                // y, 20, and the label shows it with four decimals.
                Assert.True(Get<bool>(f, "automapping"));
                Assert.Equal(11, zg.GraphPane.XAxis.Scale.Max);
                Assert.Equal(20, zg.GraphPane.YAxis.Scale.Max);
                Assert.Equal(" 20.0000 ", Get<Label>(f, "MaxValLbl").Text);

                Handle(f, "bStream_Click");
                // With stream view on, the button caption changes to "Full view".
                Assert.True(Get<bool>(f, "streamView"));
                Assert.Equal("Full view", Get<Button>(f, "bStream").Text);

                Handle(f, "clearBtn_Click");
                // Clear empties both points and list.
                Assert.Empty(profile.points);
                Assert.Empty(profile.list);

                // автомасштаб не трогает сами измерения
                for (int i = 0; i < 4; i++)
                    profile.AddPoint(new Point2D(i, -3 - i, 0));
                Pump();
                // With y from -3 to -6 the axis still ends at 10, while the profile's first point
                // and maximum keep their measured -3.
                Assert.Equal(10, zg.GraphPane.YAxis.Scale.Max);
                Assert.Equal(-3, profile.maxPoint.Y);
                Assert.Equal(-3, profile.points[0].Y);

                // отрицательная ёмкость становится 0: остаётся последняя точка
                Get<TextBox>(f, "capacityText").Text = "-5";
                Handle(f, "setCapacity_Click");
                profile.AddPoint(new Point2D(0, 5, 0));
                profile.AddPoint(new Point2D(0, 7, 0));
                // After the two adds only 7, the last point, is left.
                Assert.Equal(new float[] { 7 }, profile.points.Select(p => p.Y));
            }
        }
    }
}
