<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DataBaseInfo.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.SiteManager.DataBaseInfo" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>数据库信息</title>
</head>
<body>
    <form id="form1" runat="server">
        <fieldset>
            <legend id="leg" runat="server"></legend>
            <p>数据库名: <asp:TextBox ID="txtname" runat="server" /></p>
            <p>数据库用户: <asp:TextBox ID="txtuser" runat="server" /></p>
            <p>数据库密码: <asp:TextBox ID="txtpwd" runat="server" TextMode="Password" /></p>
            <p><asp:Button ID="btnSet" runat="server" OnClick="btnSet_Click" />
                <asp:Button ID="btnCancel" runat="server" Text="返回" OnClick="btnCancel_Click" />
                <asp:Literal ID="liTip" runat="server" Visible="false" /></p>
        </fieldset>
    </form>
</body>
</html>
