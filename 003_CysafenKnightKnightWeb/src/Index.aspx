<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Index.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.Index" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>服务器管理面板</title>
</head>
<body>
    <ul>
        <li><a href="ModifyPwd.aspx" target="main">修改密码</a></li>
    </ul>
</body>
</html>
