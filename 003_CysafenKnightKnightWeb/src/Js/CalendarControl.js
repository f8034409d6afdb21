// Controls.Calendar 的日期选择: new Calendar().show(input) 在 input 下列出一个月, 点某天填入 yyyy-MM-dd
function Calendar() {
    var box = document.getElementById('calendarBox') || document.body.appendChild(document.createElement('div'));
    box.id = 'calendarBox';
    box.style.cssText = 'position:absolute;background:#fff;border:1px solid #888;padding:4px';
    function pad(n) { return (n < 10 ? '0' : '') + n; }
    function draw(input, y, m) {
        var first = new Date(y, m, 1), html = [];
        y = first.getFullYear(); m = first.getMonth();
        var days = new Date(y, m + 1, 0).getDate();
        html.push('<a href="#" data-m="-1">&lt;</a> ' + y + '-' + pad(m + 1) + ' <a href="#" data-m="1">&gt;</a><br/>');
        for (var i = 0; i < first.getDay(); i++) html.push('<span style="display:inline-block;width:2em"></span>');
        for (var d = 1; d <= days; d++) html.push('<a href="#" data-d="' + pad(d) + '" style="display:inline-block;width:2em">' + d + '</a>' + ((first.getDay() + d) % 7 ? '' : '<br/>'));
        box.innerHTML = html.join('');
        box.onclick = function (e) {
            var step = e.target.getAttribute('data-m'), day = e.target.getAttribute('data-d');
            if (step) draw(input, y, m + parseInt(step, 10));
            if (day) { input.value = y + '-' + pad(m + 1) + '-' + day; box.style.display = 'none'; }
            return false;
        };
    }
    return {
        show: function (input) {
            var r = input.getBoundingClientRect(), v = /^(\d{4})-(\d{2})/.exec(input.value), now = new Date();
            box.style.left = (r.left + window.pageXOffset) + 'px';
            box.style.top = (r.bottom + window.pageYOffset) + 'px';
            box.style.display = 'block';
            draw(input, v ? +v[1] : now.getFullYear(), v ? v[2] - 1 : now.getMonth());
        }
    };
}
