<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" CodeBehind="PhpSetting.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.ServerBuild.PhpSetting" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>PHP 设置</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>PHP 设置 (php.ini)</h3>
        <asp:Panel ID="pnlIni" runat="server">
            <p><asp:TextBox ID="txtIni" runat="server" TextMode="MultiLine" Rows="30" Columns="100" /></p>
            <p><asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" /></p>
        </asp:Panel>
        <p><asp:Literal ID="litMsg" runat="server" /> <asp:HyperLink ID="lnkBack" runat="server" Text="返回" /></p>
    </form>
</body>
</html>
