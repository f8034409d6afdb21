<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MssqlSetting.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.ServerBuild.MssqlSetting" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>MSSQL设置</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>MSSQL设置</h3>
        <ul>
            <li><a href="../DatabaseManager/Mssqlindex.aspx">MSSQL数据库</a></li>
            <li><a href="../DatabaseManager/MssqlCreate.aspx">创建MSSQL数据库</a></li>
            <li><a href="../DatabaseManager/MssqlBackup.aspx">MSSQL备份还原</a></li>
            <li><a href="../DatabaseManager/MssqlExecute.aspx">执行SQL</a></li>
            <li><a href="../DatabaseManager/DatabaseService.aspx">数据库服务</a></li>
        </ul>
    </form>
</body>
</html>
