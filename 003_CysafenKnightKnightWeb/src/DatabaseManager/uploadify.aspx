<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uploadify.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.DatabaseManager.Upload" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>上传文件</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <p>已上传。继续上传: <input type="file" name="Filedata" /> <input type="submit" value="上传" /></p>
    </form>
</body>
</html>
