using System;
using System.Windows.Forms;
using Microsoft.SharePoint.Client;

namespace GenerateVisioSvg
{
    public partial class ExportToSharePointForm
    {
        /// <summary>
        /// Publishing needs the right to add and customize pages on the site. Without it the user
        /// may have custom pages enabled through tenant administration; either way the connect
        /// stops with an error that says why.
        /// </summary>
        private void Validate(ClientContext cc, ISharePointPublishOptions options)
        {
            cc.Load(cc.Web, w => w.EffectiveBasePermissions);
            cc.ExecuteQuery();
            if (cc.Web.EffectiveBasePermissions.Has(PermissionKind.AddAndCustomizePages)) return;

            var ret = MessageBox.Show("The site does not allow adding and customizing pages (custom pages are disabled for it).\n\nDo you want to enable custom pages for this site? This needs SharePoint administrator rights.", "Permissions", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (ret == DialogResult.Yes) EnableAddCustomizePages(options);
            throw new Exception("the site does not let you add and customize pages (custom pages are disabled for it).");
        }
    }
}
