<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<html>
<head><meta charset="utf-8" /><title>Transfer</title></head>
<body>
<table>
<% foreach (string[] row in (IEnumerable<string[]>)ViewData["data"]) { %>
<tr><% foreach (string cell in row) { %><td><%: cell %></td><% } %></tr>
<% } %>
</table>
</body>
</html>
