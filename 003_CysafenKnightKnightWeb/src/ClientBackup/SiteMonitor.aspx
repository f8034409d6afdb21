<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SiteMonitor.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.ClientBackup.SiteMonitor" %>
