<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DatabaseService.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.DatabaseManager.DatabaseService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>数据库服务</title>
</head>
<body>
    <form id="form1" runat="server">
        <fieldset>
            <legend>MSSQL</legend>
            <asp:Panel ID="pnlMSSQL" runat="server">
                <p><asp:Literal ID="ltMSSQLDesc" runat="server" /></p>
                <p>状态: <asp:Literal ID="ltMSSQLState" runat="server" /> <asp:Button ID="btnMSSQL" runat="server" OnClick="btnMSSQL_Click" /></p>
            </asp:Panel>
            <asp:Panel ID="pnlMSSQLNotExist" runat="server">没有mssql服务</asp:Panel>
        </fieldset>
        <fieldset>
            <legend>MySQL</legend>
            <asp:Panel ID="pnlMySQL" runat="server">
                <p><asp:Literal ID="ltMySQLDesc" runat="server" Text="提供MySQL数据库的存储、处理和访问。" /></p>
                <p>状态: <asp:Literal ID="ltMySQLState" runat="server" /> <asp:Button ID="btnMySQL" runat="server" OnClick="btnMySQL_Click" /></p>
            </asp:Panel>
            <asp:Panel ID="pnlMySQLNotExist" runat="server">没有mysql服务</asp:Panel>
        </fieldset>
    </form>
</body>
</html>
