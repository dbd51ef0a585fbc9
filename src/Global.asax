<%@ Application Codebehind="Global.asax.cs" Inherits="xxx课程教学网站.MvcApplication" Language="C#" %>
