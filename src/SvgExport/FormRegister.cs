/*
 * Asks for a license key and tries to activate it. On success it reports whether the license
 * covers all users or only the current one, and then sets DialogResult.OK, which FormAbout checks
 * before refreshing.
 */
using System;
using System.Windows.Forms;
using SvgExport.Properties;

namespace SvgExport
{
    public partial class FormRegister : Form
    {
        public FormRegister()
        {
            InitializeComponent();
        }

        private void buttonRegister_Click(object sender, EventArgs e)
        {
            if (License.SetLicense(textKey.Text))
            {
                MessageBox.Show(
                    License.IsAdmin() ? Resources.LicenseActivatedForAllUsers : Resources.LicenseActivatedForCurrentUser,
                    Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
                DialogResult = DialogResult.OK;
            }
            else
            {
                // On failure the dialog stays open so the key can be corrected.
                MessageBox.Show(Resources.LicenseNotActivated, Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
