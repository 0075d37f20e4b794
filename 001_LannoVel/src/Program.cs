/*
 * Runs SensorForm3 as the main window; the process ends when it closes.
 */
using System;
using System.Windows.Forms;

namespace LannoVel
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new SensorForm3());
        }
    }
}
