<%@ Application Codebehind="Global.asax.cs" Inherits="Dalrazo.Web.MvcApplication" Language="C#" %>
