<%@ WebHandler Language="C#" CodeBehind="login.ashx.cs" Class="Cysafen.Knight.KnightWeb.Ashx.login" %>
