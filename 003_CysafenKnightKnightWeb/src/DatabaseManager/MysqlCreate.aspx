<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MysqlCreate.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.DatabaseManager.MysqlCreate" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>创建MySQL数据库</title>
</head>
<body>
    <form id="form1" runat="server">
        <fieldset>
            <legend>创建数据库</legend>
            <p>数据库名: <asp:TextBox ID="txtDBName" runat="server" /></p>
            <p>数据目录: <asp:TextBox ID="txtPath" runat="server" /></p>
            <p>数据库大小(MB): <asp:TextBox ID="txtDBSize" runat="server" Text="10" /></p>
            <p>日志大小(MB): <asp:TextBox ID="txtDBLogSize" runat="server" Text="3" /></p>
            <p><asp:Button ID="btnCreate" runat="server" Text="创建" OnClick="btnCreate_Click" /> <asp:Label ID="lblCreateMsg" runat="server" /></p>
        </fieldset>
        <fieldset>
            <legend>附加数据库 (先在下面上传 .sql 文件)</legend>
            <p>数据库名: <asp:TextBox ID="txtAddtionalName" runat="server" /></p>
            <p><asp:Button ID="btnAdditional" runat="server" Text="附加" OnClick="btnAdditional_Click" /> <asp:Label ID="lblAdditionalMsg" runat="server" /></p>
        </fieldset>
    </form>
    <form action="uploadify.aspx" method="post" enctype="multipart/form-data" target="upload">
        <p>上传文件: <input type="file" name="Filedata" /> <input type="submit" value="上传" /></p>
    </form>
    <iframe name="upload" style="border:0;height:80px"></iframe>
</body>
</html>
