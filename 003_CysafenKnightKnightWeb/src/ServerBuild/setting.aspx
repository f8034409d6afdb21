<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="setting.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.ServerBuild.setting" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>环境设置</title>
</head>
<body>
    <h3>环境设置</h3>
    <ul>
        <li><a href="IisSetting.aspx">IIS设置</a></li>
        <li><a href="ApacheSetting.aspx">Apache设置</a></li>
        <li><a href="Nginx.aspx">Nginx设置</a></li>
        <li>PHP设置: <a href="PhpSetting.aspx?type=IIS">IIS</a> <a href="PhpSetting.aspx?type=Apache">Apache</a> <a href="PhpSetting.aspx?type=Nginx">Nginx</a></li>
        <li><a href="MysqlSetting.aspx">MySQL设置</a></li>
        <li><a href="MssqlSetting.aspx">MSSQL设置</a></li>
        <li><a href="FtpSetting.aspx">FTP设置</a></li>
    </ul>
</body>
</html>
