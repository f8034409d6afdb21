<%@ WebHandler Language="C#" CodeBehind="DiskChart.ashx.cs" Class="Cysafen.Knight.KnightWeb.Ashx.DiskChart" %>
