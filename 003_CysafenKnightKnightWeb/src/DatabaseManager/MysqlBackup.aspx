<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MysqlBackup.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.DatabaseManager.MysqlBackup" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>备份MySQL数据库</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>备份MySQL数据库</h3>
        <p>数据库: <asp:DropDownList ID="ddlDatabase" runat="server" /></p>
        <p>备份目录: <asp:TextBox ID="txtPath" runat="server" /></p>
        <p><asp:Button ID="btnBackup" runat="server" Text="备份" OnClick="btnBackup_Click" /> <asp:Label ID="lblMsg" runat="server" /></p>
    </form>
</body>
</html>
