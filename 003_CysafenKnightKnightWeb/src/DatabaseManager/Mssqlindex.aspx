<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Mssqlindex.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.DatabaseManager.MssqlIndex" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>MSSQL数据库</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>MSSQL数据库 <asp:Button ID="btnRefresh" runat="server" Text="刷新" /></h3>
        <p><a href="MssqlCreate.aspx">创建/附加数据库</a> | <a href="MssqlBackup.aspx">备份/还原</a> | <a href="MssqlExecute.aspx">执行SQL</a></p>
        <table border="1">
            <tr><th>数据库 (点击查看可操作的用户)</th></tr>
            <asp:Repeater ID="Repeater1" runat="server" OnItemCommand="Repeater1_ItemCommand">
                <ItemTemplate>
                    <tr><td><asp:LinkButton ID="lbldbName" runat="server" CommandName="lbldbName" CommandArgument='<%# Eval("name") %>' Text='<%# Eval("name") %>' /></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <%= Substring %>
    </form>
</body>
</html>
