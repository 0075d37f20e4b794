using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Scanner;

namespace LannoVel
{
    /// <summary>
    /// Спрашивает имя и сохраняет настройки текущего датчика как набор SettingSets/имя.setting
    /// (XML класса Sensor с заполненным Name).
    /// </summary>
    public partial class SetSettingsName : Form
    {
        public SetSettingsName()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Заголовок, подпись, "OK", "Отмена" и сообщение о пустом имени; пустая строка
        /// оставляет текст по умолчанию.
        /// </summary>
        public void setXStrings(string title, string prompt, string ok, string cancel, string emptyName)
        {
            if (title != "") Text = title;
            if (prompt != "") promptLbl.Text = prompt;
            if (ok != "") okBtn.Text = ok;
            if (cancel != "") cancelBtn.Text = cancel;
            if (emptyName != "") emptyNameText = emptyName;
        }

        private string emptyNameText = "Enter a name";

        private void okBtn_Click(object sender, EventArgs e)
        {
            string name = nameText.Text.Trim();
            if (name == "" || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(emptyNameText);
                return;
            }
            Sensor sensor = SensorCollection.Instance.currentSensor;
            sensor.Name = name;
            Directory.CreateDirectory("SettingSets");
            using (FileStream fs = new FileStream(Path.Combine("SettingSets", name + ".setting"), FileMode.Create))
            {
                new XmlSerializer(typeof(Sensor)).Serialize(fs, sensor);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
