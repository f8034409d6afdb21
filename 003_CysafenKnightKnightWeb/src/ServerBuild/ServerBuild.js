// 安装页 (定义 srv: iis|apache|nginx 和 server: 服务器的软件ID): 按钮经 ../Ashx/Software.ashx 安装或卸载软件, 完成后刷新
function soft(opr, names, withSrv) {
    var port = document.getElementById('txtPort'), x = new XMLHttpRequest();
    var q = 'srv=' + srv + '&opr=' + opr + '&sftname=' + names + (opr == 'install'
        ? '&path=' + encodeURIComponent(document.getElementById('txtPath').value) + '&port=' + (port ? port.value : 0)
        : '&uninstallsrv=' + (withSrv ? 'true' : 'false'));
    x.open('GET', '../Ashx/Software.ashx?' + q, true);
    x.onload = function () {
        alert(x.responseText == 'complete' ? '操作完成' : x.responseText == 'usedport' ? '端口被占用，请切换端口。' : '操作失败');
        location.href = location.href;
    };
    x.send();
    return false;
}
// 全部安装: 页面上还有安装按钮的软件 (服务器本身: 还有端口输入框)
function softAll() {
    var ids = { txtPort: server, btnInstallPhp: 'php', btnInstallPhpMyAdmin: 'phpmyadmin', btnZendInstall: 'zend', btnServUInstall: 'servu' }, names = [];
    for (var id in ids) if (ids[id] && document.getElementById(id)) names.push(ids[id]);
    return soft('install', names.join(','));
}
// 设置页: 默认文档列表的添加和删除; 保存时列表 (空格分隔) 放进 hiddenDefDoc
function docAdd() {
    var t = document.getElementById('txtDoc');
    if (t.value) document.getElementById('lbxDefDoc').options.add(new Option(t.value, t.value));
    t.value = '';
}
function docDel() {
    var l = document.getElementById('lbxDefDoc');
    if (l.selectedIndex >= 0) l.remove(l.selectedIndex);
}
function docSave() {
    var l = document.getElementById('lbxDefDoc'), d = [];
    for (var i = 0; i < l.options.length; i++) d.push(l.options[i].value);
    l.selectedIndex = -1;
    document.getElementById('hiddenDefDoc').value = d.join(' ');
    return true;
}
