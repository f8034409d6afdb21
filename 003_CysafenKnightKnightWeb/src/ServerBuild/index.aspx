<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="index.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.ServerBuild.index" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>环境搭建</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>环境搭建</h3>
        <ul>
            <li><a href="install.aspx">软件安装</a>: IIS、Apache、Nginx 环境(PHP、MySQL、FTP 等)</li>
            <li><a href="setting.aspx">环境设置</a>: 已安装的 Web 服务器、PHP、MySQL、MSSQL、FTP</li>
        </ul>
    </form>
</body>
</html>
