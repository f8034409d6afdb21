<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ApacheInstall.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.ServerBuild.ApacheInstall" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Apache 环境安装</title>
    <script type="text/javascript" src="ServerBuild.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Apache 环境安装</h3>
        <table border="1">
            <tr><td>Apache</td><td>
                <asp:Panel ID="pnlServerInstall" runat="server">端口 <asp:TextBox ID="txtPort" runat="server" Text="80" /></asp:Panel>
                <asp:Panel ID="pnlServerUninstall" runat="server">版本 <asp:Literal ID="ltrServerVersion" runat="server" />，端口 <asp:Literal ID="ltrPort" runat="server" /></asp:Panel>
            </td></tr>
            <tr><td>PHP</td><td>
                <asp:Panel ID="pnlPHPInstall" runat="server"><asp:Button ID="btnInstallPhp" runat="server" Text="安装" OnClientClick="return soft('apache', 'install', 'php')" /></asp:Panel>
                <asp:Panel ID="pnlPHPUninstall" runat="server">版本 <asp:Literal ID="ltrPhpVersion" runat="server" />，路径 <asp:Literal ID="ltrPhpPath" runat="server" />
                    <asp:Button ID="Button1" runat="server" Text="卸载" OnClientClick="return soft('apache', 'uninstall', 'php,zend')" /></asp:Panel>
            </td></tr>
            <tr><td>MySQL</td><td>
                <asp:Panel ID="pnlMysqlInstall" runat="server"><asp:Button ID="btnInstallMysql" runat="server" Text="设置" OnClientClick="location.href = 'MysqlSetting.aspx'; return false;" /></asp:Panel>
                <asp:Panel ID="pnlMysqlUninstall" runat="server">版本 <asp:Literal ID="ltrMysqlVersion" runat="server" />，路径 <asp:Literal ID="ltrMysqlPath" runat="server" />
                    <asp:Button ID="btnUnistallMysql" runat="server" Text="设置" OnClientClick="location.href = 'MysqlSetting.aspx'; return false;" /></asp:Panel>
            </td></tr>
            <tr><td>phpMyAdmin</td><td>
                <asp:Panel ID="pnlPhpMyAdminInstall" runat="server"><asp:Button ID="btnInstallPhpMyAdmin" runat="server" Text="安装" OnClientClick="return soft('apache', 'install', 'phpmyadmin')" /></asp:Panel>
                <asp:Panel ID="pnlPhpMyAdminUninstall" runat="server"><asp:Literal ID="ltrPhpMyAdminVersion" runat="server" />路径 <asp:Literal ID="ltrPhpMyAdminPath" runat="server" />
                    <asp:Button ID="Button5" runat="server" Text="卸载" OnClientClick="return soft('apache', 'uninstall', 'phpmyadmin')" /></asp:Panel>
            </td></tr>
            <tr><td>Serv-U</td><td>
                <asp:Panel ID="pnlServUInstall" runat="server"><asp:Button ID="btnServUInstall" runat="server" Text="安装" OnClientClick="return soft('apache', 'install', 'servu')" /></asp:Panel>
                <asp:Panel ID="pnlServUUninstall" runat="server">版本 <asp:Literal ID="ltrServUVersion" runat="server" />，路径 <asp:Literal ID="ltrServUPath" runat="server" />
                    <asp:Button ID="btnServUUninstall" runat="server" Text="卸载" OnClientClick="return soft('apache', 'uninstall', 'servu')" /></asp:Panel>
            </td></tr>
            <tr><td>Zend</td><td>
                <asp:Panel ID="pnlZendInstall" runat="server"><asp:Button ID="btnZendInstall" runat="server" Text="安装" OnClientClick="return soft('apache', 'install', 'zend')" /></asp:Panel>
                <asp:Panel ID="pnlZendUninstall" runat="server"><asp:Literal ID="ltrZendVersion" runat="server" /><asp:Literal ID="ltrZendPath" runat="server" />
                    <asp:Button ID="btnZendUninstall" runat="server" Text="卸载" OnClientClick="return soft('apache', 'uninstall', 'zend')" /></asp:Panel>
            </td></tr>
        </table>
        <p>安装路径: <asp:TextBox ID="txtPath" runat="server" placeholder="各软件装在此文件夹下" />
            <asp:Button ID="btnAllInstall" runat="server" Text="全部安装" OnClientClick="return softAll('apache', 'apache')" />
            <asp:Button ID="btnAllUninstall" runat="server" Text="全部卸载" OnClientClick="return soft('apache', 'uninstall', 'php,zend,phpmyadmin,servu', true)" /></p>
    </form>
</body>
</html>
