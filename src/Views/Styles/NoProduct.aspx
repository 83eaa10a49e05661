<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<html>
<head><meta charset="utf-8" /><title>No product</title></head>
<body><p>该商品不存在</p></body>
</html>
