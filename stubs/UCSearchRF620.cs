// Заглушка: замена внешнего элемента поиска сканеров RFProfiler_UC.UCSearchRF620 (его нет ни
// в одном реестре). Кнопка "Search" ищет сканеры RF620 через rf620LanLib (stubs/rf620LanLib.c)
// и по окончании поиска поднимает SearchEvent.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace RFProfiler_UC
{
    public class UCSearchRF620 : UserControl
    {
        public class SearchEventArgs : EventArgs
        {
        }

        public delegate void SearchEventDelegate(object sender, SearchEventArgs e);
        public event SearchEventDelegate SearchEvent;

        [DllImport("rf620LanLib.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr RF_Search(UInt16 type, UInt16 timeout);

        private readonly Button searchBtn = new Button();
        private readonly Label stateLbl = new Label();

        public UCSearchRF620()
        {
            searchBtn.Text = "Search";
            searchBtn.Dock = DockStyle.Left;
            searchBtn.Click += delegate { Search(); };
            stateLbl.Dock = DockStyle.Fill;
            stateLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            Controls.Add(stateLbl);
            Controls.Add(searchBtn);
            Height = 28;
        }

        /// <summary>Поиск в фоне; SearchEvent приходит в потоке окна.</summary>
        public void Search()
        {
            searchBtn.Enabled = false;
            stateLbl.Text = "searching...";
            new Thread(delegate ()
            {
                IntPtr found = RF_Search(620, 300);
                int n = 0;
                while (Marshal.ReadInt16(found, n * 284) != 0)
                    n++;
                BeginInvoke(new MethodInvoker(delegate
                {
                    stateLbl.Text = n + " found";
                    searchBtn.Enabled = true;
                    if (SearchEvent != null)
                        SearchEvent(this, new SearchEventArgs());
                }));
            }) { IsBackground = true }.Start();
        }
    }
}
