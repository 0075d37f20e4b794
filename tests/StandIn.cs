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
            // Every link setting goes on the command line; range and base default to 50 and 30.
            process = Start("rf60x_standin.py", string.Format("--link {0} --address {1} --baud {2} --serial {3} --range {4} --base {5}",
                Port, address, baud, serial, range, baseDistance));
            ResetCollection();
        }

        /// <summary>
        /// Запускает заглушку из stubs/ и ждёт её первой строки: заглушка готова.
        /// </summary>
        public static Process Start(string script, string args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the output folder until a parent holds stubs.
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir);
            Process p = Process.Start(new ProcessStartInfo("python3", Path.Combine(dir, "stubs", script) + " " + args)
            { UseShellExecute = false, RedirectStandardOutput = true });
            p.StandardOutput.ReadLine();
            return p;
        }

        /// <summary>
        /// Общая коллекция датчиков - одиночка: перед каждым тестом она пуста и без подписчиков,
        /// как при новом запуске программы.
        /// </summary>
        public static void ResetCollection()
        {
            SensorCollection c = SensorCollection.Instance;
            // Sets every instance field of delegate type, public or not, to null, which drops
            // event subscribers left by earlier tests; static fields are not touched.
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
            // The link path is deleted if it still exists as a file.
            if (File.Exists(Port)) File.Delete(Port);
        }
    }
}
