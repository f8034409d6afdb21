<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MysqlSetting.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.ServerBuild.MysqlSetting" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>MySQL设置</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="pnlInstall" runat="server">
            <p>没有安装MySQL</p>
        </asp:Panel>
        <asp:Panel ID="pnlSetting" runat="server">
            <h3>MySQL设置</h3>
            <p>版本: <asp:Literal ID="litVer" runat="server" /></p>
            <p>安装目录: <asp:Literal ID="litPath" runat="server" /></p>
            <p>服务: <asp:LinkButton ID="lbtnStart" runat="server" Text="启动" OnClick="lbtnStart_Click" /> <asp:LinkButton ID="lbtnStop" runat="server" Text="停止" OnClick="lbtnStop_Click" /></p>
            <p><input id="cbxPort" type="checkbox" runat="server" /> 监听端口: <asp:TextBox ID="txtPort" runat="server" /></p>
            <p><input id="cbxPwd" type="checkbox" runat="server" /> root密码: <asp:TextBox ID="txtPwd1" runat="server" TextMode="Password" />
                确认密码: <asp:TextBox ID="txtPwd2" runat="server" TextMode="Password" /></p>
            <p><asp:Button ID="btnOK" runat="server" Text="确定" OnClick="btnOK_Click"
                OnClientClick="if (document.getElementById('txtPwd1').value != document.getElementById('txtPwd2').value) { alert('两次输入的密码不一致'); return false; }" />
                <asp:Literal ID="litTip" runat="server" Visible="false" /></p>
        </asp:Panel>
    </form>
</body>
</html>
