<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MssqlCreate.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.DatabaseManager.MssqlCreate" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>创建MSSQL数据库</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <fieldset>
            <legend>创建数据库</legend>
            <p>数据库名: <asp:TextBox ID="txtDBName" runat="server" /></p>
            <p>文件目录: <asp:TextBox ID="txtPath" runat="server" Columns="50" /></p>
            <p>数据文件大小(MB): <asp:TextBox ID="txtDBSize" runat="server" Text="10" /></p>
            <p>日志文件大小(MB): <asp:TextBox ID="txtDBLogSize" runat="server" Text="3" /></p>
            <p><asp:Button ID="btnCreate" runat="server" Text="创建" OnClick="btnCreate_Click" /> <asp:Label ID="lblCreateMsg" runat="server" /></p>
        </fieldset>
        <fieldset>
            <legend>附加数据库</legend>
            <p>数据库文件(.mdf): <asp:FileUpload ID="fileDb" runat="server" /></p>
            <p>日志文件(.ldf): <asp:FileUpload ID="fileDbLog" runat="server" /></p>
            <p><asp:Button ID="btnAdditional" runat="server" Text="附加" OnClick="btnAdditional_Click" /> <asp:Label ID="lblAdditionalMsg" runat="server" /></p>
        </fieldset>
    </form>
</body>
</html>
