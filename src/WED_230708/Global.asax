<%@ Application Language="C#" CodeBehind="Global.asax.cs" Inherits="WED.Global" %>
