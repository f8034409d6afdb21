<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FtpSetting.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.ServerBuild.FtpSetting" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>FTP设置</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>FTP设置</h3>
        <p>FTP服务(Serv-U)随 <a href="install.aspx">IIS/Apache/Nginx 环境</a>一同安装；各站点的FTP帐号在 <a href="../SiteManager/SiteList.aspx">站点管理</a> 中设置。</p>
    </form>
</body>
</html>
