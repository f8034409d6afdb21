<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ApacheInstall.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.ServerBuild.ApacheInstall" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Apache 环境安装</title>
    <script type="text/javascript" src="ServerBuild.js"></script>
    <script type="text/javascript">var srv = 'apache', server = 'apache';</script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Apache 环境安装</h3>
        <div>Apache: <asp:Panel ID="pnlServerInstall" runat="server">端口 <asp:TextBox ID="txtPort" runat="server" Text="80" /></asp:Panel>
            <asp:Panel ID="pnlServerUninstall" runat="server"><asp:Literal ID="ltrServerVersion" runat="server" />, 端口 <asp:Literal ID="ltrPort" runat="server" /></asp:Panel></div>
        <div>PHP: <asp:Panel ID="pnlPHPInstall" runat="server"><asp:Button ID="btnInstallPhp" runat="server" Text="安装" OnClientClick="return soft('install', 'php')" /></asp:Panel>
            <asp:Panel ID="pnlPHPUninstall" runat="server"><asp:Literal ID="ltrPhpVersion" runat="server" />, <asp:Literal ID="ltrPhpPath" runat="server" />
                <asp:Button ID="Button1" runat="server" Text="卸载" OnClientClick="return soft('uninstall', 'php,zend')" /></asp:Panel></div>
        <div>MySQL: <asp:Panel ID="pnlMysqlInstall" runat="server"><asp:Button ID="btnInstallMysql" runat="server" Text="设置" OnClientClick="location.href = 'MysqlSetting.aspx'; return false;" /></asp:Panel>
            <asp:Panel ID="pnlMysqlUninstall" runat="server"><asp:Literal ID="ltrMysqlVersion" runat="server" />, <asp:Literal ID="ltrMysqlPath" runat="server" />
                <asp:Button ID="btnUnistallMysql" runat="server" Text="设置" OnClientClick="location.href = 'MysqlSetting.aspx'; return false;" /></asp:Panel></div>
        <div>phpMyAdmin: <asp:Panel ID="pnlPhpMyAdminInstall" runat="server"><asp:Button ID="btnInstallPhpMyAdmin" runat="server" Text="安装" OnClientClick="return soft('install', 'phpmyadmin')" /></asp:Panel>
            <asp:Panel ID="pnlPhpMyAdminUninstall" runat="server"><asp:Literal ID="ltrPhpMyAdminVersion" runat="server" /><asp:Literal ID="ltrPhpMyAdminPath" runat="server" />
                <asp:Button ID="Button5" runat="server" Text="卸载" OnClientClick="return soft('uninstall', 'phpmyadmin')" /></asp:Panel></div>
        <div>Serv-U: <asp:Panel ID="pnlServUInstall" runat="server"><asp:Button ID="btnServUInstall" runat="server" Text="安装" OnClientClick="return soft('install', 'servu')" /></asp:Panel>
            <asp:Panel ID="pnlServUUninstall" runat="server"><asp:Literal ID="ltrServUVersion" runat="server" />, <asp:Literal ID="ltrServUPath" runat="server" />
                <asp:Button ID="btnServUUninstall" runat="server" Text="卸载" OnClientClick="return soft('uninstall', 'servu')" /></asp:Panel></div>
        <div>Zend: <asp:Panel ID="pnlZendInstall" runat="server"><asp:Button ID="btnZendInstall" runat="server" Text="安装" OnClientClick="return soft('install', 'zend')" /></asp:Panel>
            <asp:Panel ID="pnlZendUninstall" runat="server"><asp:Literal ID="ltrZendVersion" runat="server" /><asp:Literal ID="ltrZendPath" runat="server" />
                <asp:Button ID="btnZendUninstall" runat="server" Text="卸载" OnClientClick="return soft('uninstall', 'zend')" /></asp:Panel></div>
        <p>安装路径: <asp:TextBox ID="txtPath" runat="server" />
            <asp:Button ID="btnAllInstall" runat="server" Text="全部安装" OnClientClick="return softAll()" />
            <asp:Button ID="btnAllUninstall" runat="server" Text="全部卸载" OnClientClick="return soft('uninstall', 'php,zend,phpmyadmin,servu', true)" /></p>
    </form>
</body>
</html>
