/*
 * Caches a user's permission list in session state, filling it on first need from subscribers to
 * QueryPermissions. GetPermissions asks the callback only for authenticated users and stores a
 * non-null result, so later calls in the same session read the cached array.
 */
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Runtime.CompilerServices;

namespace Utils.UIPermission
{
    public sealed class UIPermissions
    {
        private const string Permissions = "Permissions";
        public static void SetPermissions(string[] permissions)
        {
            // Session.Add overwrites any existing value under this key.
            HttpContext.Current.Session.Add(Permissions, permissions);
        }

        public static string[] GetPermissions()
        {
            string[] permissions = HttpContext.Current.Session[Permissions] as string[];
            if (permissions == null && HttpContext.Current.User.Identity.IsAuthenticated)
            {
                permissions= onQueryPermission();
                if (permissions == null)
                {
                    return null;
                }
                SetPermissions(permissions);
            }
            return permissions;
        }
        static QueryPermissionsEventHandler _queryPermissions;

        static string[] onQueryPermission()
        {
            if (_queryPermissions!=null)
            {
                // With several subscribers, the multicast call returns only the last handler's
                // array.
                return _queryPermissions();
            }
            return null;
        }

        public static event QueryPermissionsEventHandler QueryPermissions
        {
            // Synchronized accessors lock on the type, so concurrent subscriptions do not lose
            // handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _queryPermissions += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _queryPermissions -= value; }
        }
    }
}
