/*
 * An HTTP module that guards handlers implementing IPermittedPage before they run. A user with no
 * permission list is sent to the login page, and one whose list lacks the page's name gets a 403.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;
using System.Web.Security;

namespace Utils.UIPermission
{
    public class UIPermissionPagesModule : IHttpModule
    {
        public void Dispose()
        {
            
        }

        public void Init(HttpApplication context)
        {
            context.PreRequestHandlerExecute += new EventHandler(context_PreRequestHandlerExecute);
        }

        void context_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            IPermittedPage handler = HttpContext.Current.Handler as IPermittedPage;
            if (handler != null)
            {
                string[] permissions = UIPermissions.GetPermissions();
                // Null means the user is not authenticated, or no callback returned a list.
                if (permissions==null)
                {
                    FormsAuthentication.RedirectToLoginPage();
                    // Ends the response so the page handler does not run after the redirect is
                    // issued.
                    HttpContext.Current.Response.End();
                    return;
                }
                if (!permissions.Contains(handler.PermissionName))
                {
                    throw new HttpException(403,"You are not authorized to view this page please contact your administrator");
                }
            }
        }
    }
}
