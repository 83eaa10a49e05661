<%@ Application Inherits="Selnotec.Mvc.MvcApplication" Language="C#" %>
