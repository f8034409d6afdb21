<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Index.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.Index" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>服务器管理面板</title>
</head>
<body>
    <table style="width:100%;height:95vh">
        <tr>
            <td style="width:200px;vertical-align:top">
                <h3>服务器管理面板</h3>
                <ul>
                    <li><a href="Welcome.aspx" target="main">首页</a></li>
                    <li><a href="ServerBuild/index.aspx" target="main">环境搭建</a>
                        <ul>
                            <li><a href="ServerBuild/install.aspx" target="main">软件安装</a></li>
                            <li><a href="ServerBuild/IisInstall.aspx" target="main">IIS环境安装</a></li>
                            <li><a href="ServerBuild/ApacheInstall.aspx" target="main">Apache环境安装</a></li>
                            <li><a href="ServerBuild/NginxInstall.aspx" target="main">Nginx环境安装</a></li>
                            <li><a href="ServerBuild/setting.aspx" target="main">环境设置</a></li>
                            <li><a href="ServerBuild/IisSetting.aspx" target="main">IIS设置</a></li>
                            <li><a href="ServerBuild/ApacheSetting.aspx" target="main">Apache设置</a></li>
                            <li><a href="ServerBuild/Nginx.aspx" target="main">Nginx设置</a></li>
                            <li><a href="ServerBuild/PhpSetting.aspx?type=IIS" target="main">PHP设置</a></li>
                            <li><a href="ServerBuild/MysqlSetting.aspx" target="main">MySQL设置</a></li>
                            <li><a href="ServerBuild/MssqlSetting.aspx" target="main">MSSQL设置</a></li>
                            <li><a href="ServerBuild/FtpSetting.aspx" target="main">FTP设置</a></li>
                        </ul>
                    </li>
                    <li><a href="SiteManager/SiteList.aspx" target="main">站点管理</a></li>
                    <li>数据库管理
                        <ul>
                            <li><a href="DatabaseManager/MysqlIndex.aspx" target="main">MySQL数据库</a></li>
                            <li><a href="DatabaseManager/MysqlCreate.aspx" target="main">创建MySQL数据库</a></li>
                            <li><a href="DatabaseManager/MysqlBackup.aspx" target="main">MySQL备份还原</a></li>
                            <li><a href="DatabaseManager/MysqlConfig.aspx" target="main">MySQL连接</a></li>
                            <li><a href="DatabaseManager/Mssqlindex.aspx" target="main">MSSQL数据库</a></li>
                            <li><a href="DatabaseManager/MssqlCreate.aspx" target="main">创建MSSQL数据库</a></li>
                            <li><a href="DatabaseManager/MssqlBackup.aspx" target="main">MSSQL备份还原</a></li>
                            <li><a href="DatabaseManager/MssqlExecute.aspx" target="main">执行SQL</a></li>
                            <li><a href="DatabaseManager/DatabaseService.aspx" target="main">数据库服务</a></li>
                        </ul>
                    </li>
                    <li><a href="DataBackup/Index.aspx" target="main">数据备份</a>
                        <ul>
                            <li><a href="DataBackup/AddBackup.aspx" target="main">添加备份</a></li>
                            <li><a href="DataBackup/BackupList.aspx" target="main">备份列表</a></li>
                        </ul>
                    </li>
                    <li>系统工具
                        <ul>
                            <li><a href="SystemTools/Processes.aspx" target="main">进程管理</a></li>
                            <li><a href="SystemTools/Softwares.aspx" target="main">已安装软件</a></li>
                        </ul>
                    </li>
                    <li>服务器管理
                        <ul>
                            <li><a href="ServerManager/ServerMonitor.aspx" target="main">服务器监控</a></li>
                            <li><a href="ServerManager/FirewalManager.aspx" target="main">防火墙</a></li>
                            <li><a href="ServerManager/RemoteDesktop.aspx" target="main">远程桌面</a></li>
                        </ul>
                    </li>
                    <li><a href="Policy/Policy.aspx" target="main">安全策略</a></li>
                    <li><a href="ModifyPwd.aspx" target="main">修改密码</a></li>
                    <li><a href="javascript:reboot()">重启</a></li>
                    <li><a href="javascript:exit()">退出</a></li>
                </ul>
            </td>
            <td style="vertical-align:top">
                <iframe name="main" src="Welcome.aspx" style="width:100%;height:100%;border:0"></iframe>
            </td>
        </tr>
    </table>
    <script type="text/javascript">
        function act(a, done) {
            var xhr = new XMLHttpRequest();
            xhr.open('GET', 'Index.aspx?act=' + a, true);
            xhr.onload = done;
            xhr.send();
        }
        function reboot() {
            if (confirm('确定要重启服务器吗？')) { act('RebootOS', function () { alert('已发送重启命令'); }); }
        }
        function exit() {
            act('exit', function () { window.location = 'Login.aspx'; });
        }
    </script>
</body>
</html>
