<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddSiteResult.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.SiteManager.AddSiteResult" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>站点操作结果</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><asp:Literal ID="msg" runat="server" /></p>
    </form>
</body>
</html>
