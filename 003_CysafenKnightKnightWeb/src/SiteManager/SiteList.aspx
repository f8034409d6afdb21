<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SiteList.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.SiteManager.SiteList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>站点列表</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>服务器: <a href="SiteList.aspx?type=IIS">IIS</a> | <a href="SiteList.aspx?type=Apache">Apache</a> | <a href="SiteList.aspx?type=Nginx">Nginx</a>
            (当前: <%= type %>) <asp:Literal ID="litMsg" runat="server" /></p>
        <table border="1">
            <tr><th>站点</th><th>域名</th><th>端口</th><th>目录</th><th>状态</th><th>操作</th></tr>
            <asp:Repeater ID="rptSites" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# HttpUtility.HtmlEncode(Eval("Name")) %></td>
                        <td><%# HttpUtility.HtmlEncode(Eval("Domain")) %></td>
                        <td><%# Eval("Port") %></td>
                        <td><%# HttpUtility.HtmlEncode(Eval("SiteDir")) %></td>
                        <td><%# (bool)Eval("SiteStatus") ? "运行" : "停止" %></td>
                        <td><a href="View.aspx?opertype=view&amp;sitename=<%# Q(Eval("Name")) %>">查看</a>
                            <a href="View.aspx?opertype=set&amp;sitename=<%# Q(Eval("Name")) %>">设置</a>
                            <a href="FTPinfo.aspx?operType=<%# Q("添加") %>&amp;sitename=<%# Q(Eval("Name")) %>">FTP</a>
                            <a href="DataBaseInfo.aspx?operType=<%# Q("添加") %>&amp;sitename=<%# Q(Eval("Name")) %>">数据库</a></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
