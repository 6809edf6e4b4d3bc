<%@ Application Language="C#" %>
<script runat="server">
void Application_Start()
{
    // Each user's permissions are the comma-separated list under their name in appSettings.
    Utils.UIPermission.UIPermissions.QueryPermissions += () =>
    {
        string list = ConfigurationManager.AppSettings[HttpContext.Current.User.Identity.Name];
        return list == null ? null : list.Split(',');
    };
}
</script>
