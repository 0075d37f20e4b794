using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Работа с окнами программы из тестов: закрытые поля и обработчики через отражение,
    /// ответ на диалог выбора файла, прокачка очереди сообщений.
    /// </summary>
    static class FormHelper
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, All).GetValue(o);
        }

        public static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, All).SetValue(o, value);
        }

        /// <summary>Вызывает обработчик события окна, как это сделал бы элемент.</summary>
        public static void Handle(object o, string handler, EventArgs e = null)
        {
            o.GetType().GetMethod(handler, All).Invoke(o, new object[] { o, e ?? EventArgs.Empty });
            Pump();
        }

        public static void Pump(int ms = 100)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            } while (DateTime.Now < end);
        }

        /// <summary>Ждёт условия, прокачивая сообщения окон.</summary>
        public static bool Until(Func<bool> done, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.Now > end) return false;
                Pump(50);
            }
            return true;
        }

        /// <summary>
        /// Следующий диалог выбора файла получит это имя и кнопку Open/Save.
        /// </summary>
        public static void AnswerFileDialog(string path)
        {
            Timer t = new Timer();
            t.Interval = 200;
            t.Tick += delegate
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "DialogForm" && x.Visible);
                if (f == null) return;
                t.Stop();
                t.Dispose();
                f.Controls.OfType<ComboBox>().Skip(1).First().Text = path;
                f.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            };
            t.Start();
        }

        /// <summary>Когда откроется окно типа T, с ним сделают это.</summary>
        public static void OnDialog<T>(Action<T> action) where T : Form
        {
            Timer t = new Timer();
            t.Interval = 200;
            t.Tick += delegate
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                t.Stop();
                t.Dispose();
                action(f);
            };
            t.Start();
        }

        /// <summary>
        /// Окно программы в собственной пустой папке. Профиль окна статический: подписки окон
        /// прошлых тестов снимаются, как при новом запуске программы.
        /// </summary>
        public static Form NewSensorForm()
        {
            Set(LannoVel.SensorForm3.profile, "profileUpdated", null);
            LannoVel.SensorForm3.profile.Clear();
            string dir = Path.Combine(Path.GetTempPath(), "lannovel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            Form f = new LannoVel.SensorForm3();
            // неожиданный вопрос не должен останавливать тест: он закрывается без ответа
            Timer guard = new Timer();
            guard.Interval = 3000;
            guard.Tick += delegate
            {
                foreach (Form m in Application.OpenForms.OfType<LannoVel.MessageForm>().ToList())
                    m.Close();
                if (f.IsDisposed) guard.Dispose();
            };
            guard.Start();
            f.Show();
            Pump();
            return f;
        }
    }
}
