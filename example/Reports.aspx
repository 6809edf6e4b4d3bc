<%@ Page Language="C#" %>
<%@ Implements Interface="Utils.UIPermission.IPermittedPage" %>
<script runat="server">
public string PermissionName { get { return "Reports"; } }
</script>
<html><body>Reports for <%: User.Identity.Name %></body></html>
