<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<%@ Import Namespace="Selnotec.Services.Products.ForSale.DTO" %>
<% var main = (StyleAndProductDTO)ViewData["MainDTO"]; %>
<html>
<head><meta charset="utf-8" /><title><%: ViewData["PageTitle"] %></title></head>
<body>
<h1><%: main.Style.Name %></h1>
<% Html.RenderPartial("Products", new[] { main.Product }); %>
<h2>Product peripheral</h2>
<% Html.RenderPartial("Products", ((ProductPeripheralDTO)ViewData["ProductPeripheralDTO"]).Products); %>
<h2>Style peripheral</h2>
<% Html.RenderPartial("Products", ((StylePeripheralDTO)ViewData["StylePeripheralDTO"]).Products); %>
</body>
</html>
