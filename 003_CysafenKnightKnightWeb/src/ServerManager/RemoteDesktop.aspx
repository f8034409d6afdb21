<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RemoteDesktop.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.ServerManager.RemoteDesktop" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>远程桌面</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>远程桌面</h3>
        <asp:Panel ID="PnlRemoteDesk" runat="server">
            <p>远程桌面状态: <b id="state"><asp:Literal ID="liState" runat="server" /></b>
                <asp:Button ID="btnState" runat="server" OnClick="btnState_Click" />
                <span style="color:red"><asp:Literal ID="liStateTip" runat="server" /></span></p>
            <p>当前端口: <b id="port"><asp:Literal ID="liPort" runat="server" /></b></p>
            <p>新端口: <asp:TextBox ID="txtPort" runat="server" />
                <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
                <span style="color:red"><asp:Literal ID="liChange" runat="server" /></span></p>
        </asp:Panel>
    </form>
</body>
</html>
