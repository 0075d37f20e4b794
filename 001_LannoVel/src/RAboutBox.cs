/*
 * Shows the executing assembly's name and version in an about box; OK only closes it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace LannoVel
{
    /// <summary>
    /// Окно "О программе": имя сборки и версия.
    /// </summary>
    public partial class RAboutBox : Form
    {
        public RAboutBox()
        {
            InitializeComponent();
            // GetExecutingAssembly returns the assembly that holds this class, so the text follows
            // that build.
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            Text = "About " + name.Name;
            productLbl.Text = name.Name;
            versionLbl.Text = "Version " + name.Version;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
