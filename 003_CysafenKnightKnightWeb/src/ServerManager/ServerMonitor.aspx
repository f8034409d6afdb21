<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ServerMonitor.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.ServerManager.ServerMonitor" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>服务器监控</title>
</head>
<body>
    <h3>服务器监控 (最近一分钟)</h3>
    <div id="monitors"></div>
    <h3>磁盘使用</h3>
    <div id="disks"></div>
    <script type="text/javascript">
        var monitors = [['cpu', 'CPU 使用率', '%'], ['memory', '物理内存使用率', '%'], ['virtualmemory', '虚拟内存使用率', '%'],
            ['diskread', '磁盘读', 'KB/s'], ['diskwrite', '磁盘写', 'KB/s'], ['netsend', '网络发送', 'KB/s'], ['netrecv', '网络接收', 'KB/s']];
        function get(url, done) {
            var xhr = new XMLHttpRequest();
            xhr.open('GET', url, true);
            xhr.onload = function () { done(xhr.responseText); };
            xhr.send();
        }
        // 一组柱子: 每个值一根, 高度按 max 缩放
        function bars(values, max) {
            var html = '<div style="height:60px;border-bottom:1px solid #999">';
            for (var i = 0; i < values.length; i++) {
                html += '<div title="' + values[i] + '" style="display:inline-block;vertical-align:bottom;width:5px;margin-right:1px;background:#36c;height:' +
                    Math.round(60 * values[i] / (max || 1)) + 'px"></div>';
            }
            return html + '</div>';
        }
        function monitor(m) {
            get('../Ashx/ServerMonitor.ashx?monitor=' + m[0], function (text) {
                var v = eval('([' + text + '])'), max = m[2] == '%' ? 100 : Math.max.apply(null, v.concat([1]));
                document.getElementById(m[0]).innerHTML = m[1] + ': ' + (v.length ? v[v.length - 1] : '-') + ' ' + m[2] + bars(v, max);
            });
        }
        function disks() {
            get('../Ashx/DiskChart.ashx', function (text) {
                var d = eval('(' + text + ')'), html = '';
                for (var i = 0; i < d.length; i++) {
                    html += d[i][0] + ' 已用 ' + d[i][1] + ' GB / 共 ' + d[i][2] + ' GB<div style="width:300px;border:1px solid #999"><div style="height:12px;background:#36c;width:' +
                        Math.round(100 * d[i][1] / (d[i][2] || 1)) + '%"></div></div>';
                }
                document.getElementById('disks').innerHTML = html;
            });
        }
        for (var i = 0; i < monitors.length; i++) {
            document.getElementById('monitors').innerHTML += '<p id="' + monitors[i][0] + '"></p>';
        }
        function poll() {
            for (var i = 0; i < monitors.length; i++) { monitor(monitors[i]); }
        }
        poll();
        disks();
        setInterval(poll, 2000);
        setInterval(disks, 30000);
    </script>
</body>
</html>
