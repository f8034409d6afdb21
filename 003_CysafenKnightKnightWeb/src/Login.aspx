<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.Login" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>登录</title>
</head>
<body>
    <h3>服务器管理面板 登录</h3>
    <p>用户名: <input id="loginId" type="text" /></p>
    <p>密码: <input id="password" type="password" /></p>
    <p id="macRow" style="display:<%= _IsMAC == "True" ? "block" : "none" %>">MAC地址: <input id="mac" type="text" /></p>
    <p><button type="button" onclick="login()">登录</button> <span id="msg" style="color:red"></span></p>
    <script type="text/javascript">
        function login() {
            var v = function (id) { return encodeURIComponent(document.getElementById(id).value); };
            var xhr = new XMLHttpRequest();
            xhr.open('POST', 'Ashx/login.ashx?act=login', true);
            xhr.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            xhr.onload = function () {
                var r = eval('(' + xhr.responseText + ')');
                if (r.success) { window.location = 'Index.aspx'; }
                else { document.getElementById('msg').innerHTML = r.msg; }
            };
            xhr.send('loginId=' + v('loginId') + '&password=' + v('password') + '&mac=' + v('mac'));
        }
    </script>
</body>
</html>
