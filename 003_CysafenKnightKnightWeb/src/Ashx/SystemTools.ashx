<%@ WebHandler Language="C#" CodeBehind="SystemTools.cs" Class="Cysafen.Knight.KnightWeb.Ashx.SystemTools" %>
