<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MysqlIndex.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.DatabaseManager.MysqlIndex" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>MySQL数据库</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>MySQL数据库</h3>
        <asp:Repeater ID="Repeater1" runat="server" OnItemCommand="Repeater1_ItemCommand">
            <HeaderTemplate><table border="1"><tr><th>数据库 (点击查看能操作它的用户)</th></tr></HeaderTemplate>
            <ItemTemplate><tr><td><asp:LinkButton ID="lbldbName" runat="server" CommandName='<%# Eval("database") %>' CommandArgument="lbldbName" Text='<%# Eval("database") %>' /></td></tr></ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
        <p><asp:Button ID="btnRefresh" runat="server" Text="刷新" /> <a href="MysqlCreate.aspx">创建数据库</a> <a href="MysqlBackup.aspx">备份数据库</a></p>
        <%= Substring %>
    </form>
</body>
</html>
