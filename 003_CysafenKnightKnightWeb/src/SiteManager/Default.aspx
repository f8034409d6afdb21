<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.SiteManager.Default" %>
