<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<ul>
<% foreach (Selnotec.Services.Products.ForSale.DTO.ProductDTO p in (System.Collections.IEnumerable)Model) { %>
<li><a href="/Styles/StyleDetail?styleId=<%= p.StyleId %>&amp;ProductCode=<%: p.ProductId %><%= (bool)ViewData["IsUrlPoint"] ? "&amp;isPoint=1" : "" %>&amp;ref=<%: ViewData["styleControllerRef"] %>"><%: p.ProductId %> <%: p.Name %></a> <%: p.Price.ToString("F2") %></li>
<% } %>
</ul>
