<%@ Application Codebehind="Global.asax.cs" Inherits="Cysafen.Knight.KnightWeb.Global" Language="C#" %>
