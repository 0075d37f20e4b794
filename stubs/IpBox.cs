// Заглушка: замена внешнего элемента ввода IP-адреса IpBox.IpBox (его нет ни в одном реестре).
// Поле ввода с адресом в виде текста "a.b.c.d".
using System.Net;
using System.Windows.Forms;

namespace IpBox
{
    public class IpBox : UserControl
    {
        private readonly TextBox text = new TextBox();

        public IpBox()
        {
            text.Dock = DockStyle.Fill;
            text.Text = "0.0.0.0";
            Controls.Add(text);
            Height = text.PreferredHeight;
        }

        public void SetIPAddress(IPAddress address)
        {
            text.Text = address.ToString();
        }

        /// <summary>
        /// Введённый адрес; неверный текст даёт 0.0.0.0.
        /// </summary>
        public IPAddress GetIPAddress
        {
            get
            {
                IPAddress address;
                return IPAddress.TryParse(text.Text.Trim(), out address) ? address : IPAddress.Any;
            }
        }
    }
}
