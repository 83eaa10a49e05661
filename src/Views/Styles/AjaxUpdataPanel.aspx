<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<%@ Import Namespace="Selnotec.Services.Products.ForSale.DTO" %>
<div class="<%: ViewData["Direction"] %>">
<% Html.RenderPartial("Products", new[] { (ProductDTO)ViewData["ProductDTO"] }); %>
<h2>Product peripheral</h2>
<% Html.RenderPartial("Products", ((ProductPeripheralDTO)ViewData["ProductPeripheralDTO"]).Products); %>
</div>
