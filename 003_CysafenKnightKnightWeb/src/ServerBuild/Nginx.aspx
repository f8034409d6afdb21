<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Nginx.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.ServerBuild.Nginx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Nginx 设置</title>
    <script type="text/javascript" src="ServerBuild.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="pnlInstall" runat="server">
            <p>Nginx 未安装。<a href="NginxInstall.aspx">安装 Nginx</a></p>
        </asp:Panel>
        <asp:Panel ID="pnlSetting" runat="server">
            <h3>Nginx 设置</h3>
            <ul>
                <asp:Literal ID="litNginx" runat="server" />
                <asp:Literal ID="litMysql" runat="server" Visible="false" />
                <asp:Literal ID="litPHP" runat="server" Visible="false" />
                <asp:Literal ID="litphpMyAdmin" runat="server" Visible="false" />
                <asp:Literal ID="litZend" runat="server" />
            </ul>
            <p>
                <asp:LinkButton ID="lbtnStart" runat="server" Text="启动" OnClick="lbtnStart_Click" />
                <asp:LinkButton ID="lbtnStop" runat="server" Text="停止" OnClick="lbtnStop_Click" />
                <asp:LinkButton ID="lbtnReStart" runat="server" Text="重启" OnClick="lbtnReStart_Click" />
                <asp:LinkButton ID="lbtnPHP" runat="server" Text="PHP 设置" Visible="false" OnClick="lbtnPHP_Click" />
            </p>
            <input type="hidden" id="hiddenDefDoc" runat="server" />
            <p>默认文档:<br /><asp:ListBox ID="lbxDefDoc" runat="server" Rows="6" /></p>
            <p><asp:TextBox ID="txtDoc" runat="server" />
                <button type="button" onclick="docAdd()">添加</button> <button type="button" onclick="docDel()">删除</button></p>
            <p>端口: <asp:TextBox ID="txtPort" runat="server" /></p>
            <p><asp:Button ID="btnSet" runat="server" Text="保存" OnClientClick="return docSave()" OnClick="btnSet_Click" />
                <asp:Literal ID="Literal1" runat="server" /></p>
        </asp:Panel>
    </form>
</body>
</html>
