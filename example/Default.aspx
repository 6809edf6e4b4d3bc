<%@ Page Language="C#" %>
<html><body><form runat="server">
<ui:PermitPanel runat="server" PermissionName="Reports">Reports panel</ui:PermitPanel>
<ui:PermitPanel runat="server" PermissionName="Audit" HideAsDisabled="true"><asp:Button runat="server" Text="Audit" /></ui:PermitPanel>
</form></body></html>
