<%@ Application Inherits="RequiredBoundFieldDemo.Global" Language="C#" %>
