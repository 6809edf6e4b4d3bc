/*
 * A panel that shows or enables its contents only when the current user's permission list, read
 * through UIPermissions, contains its PermissionName. The check runs at prerender, and panels with
 * no name are left unchanged.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;

namespace Utils.UIPermission
{
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:PermitPanel runat=server></{0}:PermitPanel>")]
    public class PermitPanel:Panel
    {
        public string PermissionName
        {
            get
            {
                return ViewState["__Name"] as string;
            }
            set
            {
                ViewState["__Name"] = value;
            }
        }

        public bool HideAsDisabled
        {
            get
            {
                object o = ViewState["__HideAsDisabled"];
                // An absent setting reads as false, and a stored value is read back through its
                // string form.
                return (o!=null && bool.Parse(o.ToString()));
            }
            set
            {
                ViewState["__HideAsDisabled"] = value;
            }
        }
        protected override void OnPreRender(EventArgs e)
        {
            if (!String.IsNullOrEmpty(PermissionName))
            {
                string[] permissions = UIPermissions.GetPermissions();

                // A null list (nothing in session and no query result) counts as not permitted, so
                // the panel is hidden or disabled.
                bool permitted = permissions != null && permissions.Contains(PermissionName);
                if (!HideAsDisabled)
                {
                    this.Visible = permitted;
                }
                else
                {
                    this.Enabled = permitted;
                }
            }
            base.OnPreRender(e);
        }
    }
}
