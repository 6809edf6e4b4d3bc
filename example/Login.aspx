<%-- Stand-in for a site's sign-in service: signs in the name that is typed and checks no password. --%>
<%@ Page Language="C#" %>
<% if (Request.HttpMethod == "POST") FormsAuthentication.RedirectFromLoginPage(Request.Form["name"], false); %>
<html><body><form method="post"><input name="name" /> <input type="submit" value="Sign in" /></form></body></html>
