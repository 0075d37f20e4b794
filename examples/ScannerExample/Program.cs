using System;
using System.Windows.Forms;
using Scanner.UC620;

namespace ScannerExample
{
    /// <summary>
    /// Пример: окно с элементом UCSettings620 (поиск сканеров RF620 и окно настроек выбранного).
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form form = new Form();
            form.Text = "RF620 scanners";
            form.ClientSize = new System.Drawing.Size(320, 300);
            UCSettings620 settings = new UCSettings620();
            settings.Dock = DockStyle.Fill;
            form.Controls.Add(settings);
            Application.Run(form);
        }
    }
}
