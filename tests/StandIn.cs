using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Scanner;

namespace Tests
{
    /// <summary>
    /// Запускает заглушку датчика stubs/rf60x_standin.py на /dev/ttyUSB&lt;n&gt; на время теста.
    /// </summary>
    sealed class StandIn : IDisposable
    {
        readonly Process process;
        public readonly string Port;

        public StandIn(int n, int address, int baud, int serial = 1234, int range = 50, int baseDistance = 30)
        {
            Port = "/dev/ttyUSB" + n;
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir);
            process = Process.Start(new ProcessStartInfo("python3",
                string.Format("{0} --link {1} --address {2} --baud {3} --serial {4} --range {5} --base {6}",
                    Path.Combine(dir, "stubs", "rf60x_standin.py"), Port, address, baud, serial, range, baseDistance))
            { UseShellExecute = false, RedirectStandardOutput = true });
            process.StandardOutput.ReadLine();
            ResetCollection();
        }

        /// <summary>
        /// Общая коллекция датчиков - одиночка: перед каждым тестом она пуста и без подписчиков,
        /// как при новом запуске программы.
        /// </summary>
        public static void ResetCollection()
        {
            SensorCollection c = SensorCollection.Instance;
            foreach (FieldInfo f in typeof(SensorCollection).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                    f.SetValue(c, null);
            c.sensorsList.Clear();
            c.currentSensor = null;
        }

        public void Dispose()
        {
            if (SensorCollection.Instance.currentSensor != null)
            {
                SensorCollection.Instance.currentSensor.scanMeasureStop();
                SensorCollection.Instance.currentSensor.close();
            }
            process.Kill();
            process.WaitForExit();
            if (File.Exists(Port)) File.Delete(Port);
        }
    }
}
