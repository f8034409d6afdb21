<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Index.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.DataBackup.Index" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>数据备份</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>数据备份</h3>
        <ul>
            <li><a href="AddBackup.aspx">添加备份</a></li>
            <li><a href="BackupList.aspx">备份列表</a></li>
        </ul>
    </form>
</body>
</html>
