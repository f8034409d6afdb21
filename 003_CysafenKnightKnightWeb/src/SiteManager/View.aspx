<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="View.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.SiteManager.View" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>站点信息</title>
    <script type="text/javascript">
        // 浏览文件夹 (Default.aspx 给出子文件夹的 JSON): 选中的文件夹填入文本框, 并列出它的子文件夹
        var target;
        function browse(id) { target = document.getElementById(id); pick(target.value || 'root'); }
        function pick(path) {
            if (path != 'root') target.value = path;
            var x = new XMLHttpRequest(), sel = document.getElementById('dirs');
            x.open('GET', 'Default.aspx?path=' + encodeURIComponent(path), false);
            x.send();
            var dirs = x.responseText.replace(/\s/g, '') ? eval('(' + x.responseText + ')') : [];
            sel.options.length = 0;
            sel.style.display = '';
            for (var i = 0; i < dirs.length; i++) sel.options.add(new Option(dirs[i].text, dirs[i].id));
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hiddendefdoc" runat="server" />
        <input type="hidden" id="hiddendomain" runat="server" />
        <fieldset>
            <legend id="leg" runat="server"></legend>
            <asp:Panel ID="pnlShow" runat="server">
                <p>站点名称: <asp:TextBox ID="txtSiteName" runat="server" /></p>
                <p>站点目录: <asp:TextBox ID="txtSitePath" runat="server" Columns="50" />
                    <input type="button" id="btnScan" runat="server" value="浏览" onclick="browse('txtSitePath')" /></p>
                <p>日志目录: <asp:TextBox ID="txtLogPath" runat="server" Columns="50" />
                    <input type="button" id="btnLogPath" runat="server" value="浏览" onclick="browse('txtLogPath')" /></p>
                <p><select id="dirs" size="6" style="display:none" onchange="pick(this.value)"></select></p>
                <p>域名:<br /><asp:ListBox ID="lbDomain" runat="server" Rows="4" /></p>
                <p id="p1" runat="server"><asp:TextBox ID="txtDomain" runat="server" />
                    <asp:LinkButton ID="lbtnDomainAdd" runat="server" Text="添加" OnClick="lbtnDomainAdd_Click" />
                    <asp:LinkButton ID="lbtnDomainRemove" runat="server" Text="删除" OnClick="lbtnDomainRemove_Click" /></p>
                <p>默认文档:<br /><asp:ListBox ID="lbDefDoc" runat="server" Rows="4" />
                    <asp:ImageButton ID="btnUp" runat="server" AlternateText="上移" OnClick="btnUp_Click" />
                    <asp:ImageButton ID="btnDown" runat="server" AlternateText="下移" OnClick="btnDown_Click" /></p>
                <p id="p2" runat="server"><asp:TextBox ID="txtdefdoc" runat="server" />
                    <asp:LinkButton ID="lbtnDocAdd" runat="server" Text="添加" OnClick="lbtnDocAdd_Click" />
                    <asp:LinkButton ID="lbtnDocRemove" runat="server" Text="删除" OnClick="lbtnDocRemove_Click" /></p>
                <p>端口: <asp:TextBox ID="txtPort" runat="server" /></p>
                <p>最大连接数: <asp:TextBox ID="txtMaxNum" runat="server" /></p>
                <p>最大带宽(字节/秒): <asp:TextBox ID="txtMaxWidth" runat="server" /></p>
                <p><input type="checkbox" id="cboIsSingleAppPool" runat="server" /> 独立应用程序池，ASP.NET 版本: <asp:DropDownList ID="drlASPver" runat="server" /></p>
            </asp:Panel>
            <asp:Panel ID="pnlSet" runat="server">
                <asp:Button ID="btnSet" runat="server" Text="保存" OnClick="btnSet_Click" />
                <asp:Button ID="btnCancel" runat="server" Text="取消" OnClick="btnCancel_Click" />
                <asp:Literal ID="litFaile" runat="server" Visible="false" Text="保存失败" />
            </asp:Panel>
        </fieldset>
    </form>
</body>
</html>
