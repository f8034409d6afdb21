<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Tips.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.DatabaseManager.Tips" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>提示</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><asp:Literal ID="ltTips" runat="server" /></p>
    </form>
</body>
</html>
