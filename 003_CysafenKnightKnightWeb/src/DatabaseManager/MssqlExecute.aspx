<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" CodeBehind="MssqlExecute.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.DatabaseManager.MssqlExecute" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>执行MSSQL语句</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>SQL语句 (可用 GO 分批):</p>
        <p><asp:TextBox ID="txtSQL" runat="server" TextMode="MultiLine" Rows="12" Columns="80" /></p>
        <p><asp:Button ID="btnCreate" runat="server" Text="执行" OnClick="btnCreate_Click" /> <asp:Label ID="lblMsg" runat="server" /></p>
    </form>
</body>
</html>
