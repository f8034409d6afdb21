<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Processes.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.SystemTools.Processes" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>进程管理</title>
</head>
<body>
    <h3>进程管理</h3>
    <p><button type="button" onclick="kill()">结束选中进程</button> <span id="total"></span></p>
    <table border="1" cellspacing="0" cellpadding="3">
        <thead>
            <tr><th></th><th><a href="javascript:sortBy('PID')">PID</a></th><th>进程名</th><th><a href="javascript:sortBy('MemoryUsed')">内存(KB)</a></th><th>启动时间</th><th>描述</th></tr>
        </thead>
        <tbody id="rows"></tbody>
    </table>
    <p><button type="button" onclick="go(-1)">上一页</button> <span id="page"></span> <button type="button" onclick="go(1)">下一页</button></p>
    <script type="text/javascript">
        var start = 0, limit = 20, sort = '', dir = '', total = 0;
        function get(url, done) {
            var xhr = new XMLHttpRequest();
            xhr.open('GET', url, true);
            xhr.onload = function () { done(xhr.responseText); };
            xhr.send();
        }
        function load() {
            get('../Ashx/SystemTools.ashx?opr=processes&start=' + start + '&limit=' + limit + '&sort=' + sort + '&dir=' + dir, function (text) {
                var r = eval('(' + text + ')'), html = '';
                total = r.totalProperty;
                for (var i = 0; i < r.root.length; i++) {
                    var p = r.root[i];
                    html += '<tr><td><input type="checkbox" value="' + p.PID + '" /></td><td>' + p.PID + '</td><td>' + p.ProcessName + '</td><td>' +
                        p.MemoryUsed + '</td><td>' + p.StartTime + '</td><td>' + p.Description + '</td></tr>';
                }
                document.getElementById('rows').innerHTML = html;
                document.getElementById('total').innerHTML = '共 ' + total + ' 个进程';
                document.getElementById('page').innerHTML = '第 ' + (start / limit + 1) + ' / ' + Math.max(1, Math.ceil(total / limit)) + ' 页';
            });
        }
        function go(step) {
            var s = start + step * limit;
            if (s >= 0 && s < total) { start = s; load(); }
        }
        function sortBy(field) {
            dir = (sort == field && dir == 'desc') ? 'asc' : 'desc';
            sort = field;
            start = 0;
            load();
        }
        function kill() {
            var boxes = document.getElementById('rows').getElementsByTagName('input'), pids = [];
            for (var i = 0; i < boxes.length; i++) { if (boxes[i].checked) { pids.push(boxes[i].value); } }
            if (pids.length == 0 || !confirm('确定结束选中的进程?')) { return; }
            get('../Ashx/SystemTools.ashx?opr=killprocess&arrpid=' + pids.join(','), load);
        }
        load();
    </script>
</body>
</html>
