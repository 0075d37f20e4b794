/*
 * Asks a yes/no question at an offset of 50 pixels from the given point. The caller reads result
 * after the form closes, and it stays None if the window is closed any other way, such as the
 * title bar button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LannoVel
{
    /// <summary>
    /// Вопрос с ответами "да" / "нет"; ответ остаётся в result.
    /// </summary>
    public partial class MessageForm : Form
    {
        public DialogResult result = DialogResult.None;

        public MessageForm(int x, int y, string title, string text, string yes, string no)
        {
            InitializeComponent();
            StartPosition = FormStartPosition.Manual;
            Location = new Point(x + 50, y + 50);
            Text = title;
            textLbl.Text = text;
            yesBtn.Text = yes;
            noBtn.Text = no;
        }

        private void yesBtn_Click(object sender, EventArgs e)
        {
            result = DialogResult.Yes;
            Close();
        }

        private void noBtn_Click(object sender, EventArgs e)
        {
            result = DialogResult.No;
            Close();
        }
    }
}
