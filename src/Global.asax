<%@ Application Codebehind="Global.asax.cs" Inherits="RequiredBoundFieldDemo.Global" Language="C#" %>
