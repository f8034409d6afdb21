<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Policy.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.Policy.Policy" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>安全策略</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>安全策略</h3>
        <p>IP安全策略(黑名单/白名单)在服务器的桌面控制台 "安全策略--IP安全策略" 中设置。</p>
        <p><asp:Button ID="btnPolicy1" runat="server" Text="IP安全策略" /></p>
    </form>
</body>
</html>
