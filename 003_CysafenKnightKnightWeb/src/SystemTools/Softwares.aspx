<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Softwares.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.SystemTools.Softwares" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>已安装软件</title>
</head>
<body>
    <h3>已安装软件</h3>
    <table border="1" cellspacing="0" cellpadding="3">
        <thead>
            <tr><th>名称</th><th>发布者</th><th>版本</th><th>安装日期</th><th>说明</th></tr>
        </thead>
        <tbody id="rows"></tbody>
    </table>
    <script type="text/javascript">
        var xhr = new XMLHttpRequest();
        xhr.open('GET', '../Ashx/SystemTools.ashx?opr=softwares', true);
        xhr.onload = function () {
            var list = eval('(' + xhr.responseText + ')'), html = '';
            for (var i = 0; i < list.length; i++) {
                html += '<tr><td>' + list[i].join('</td><td>') + '</td></tr>';
            }
            document.getElementById('rows').innerHTML = html;
        };
        xhr.send();
    </script>
</body>
</html>
