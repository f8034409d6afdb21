<%@ WebHandler Language="C#" CodeBehind="Software.cs" Class="Cysafen.Knight.KnightWeb.Ashx.Software" %>
