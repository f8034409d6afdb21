<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="Cysafen.Knight.Core" %>
<%@ Import Namespace="Cysafen.Knight.KnightWeb" %>
<script runat="server">
    // 服务器 type (IIS|Apache|Nginx) 下装的 PHP 的 php.ini: 显示并保存
    WebSvrType type;
    string ini;

    protected void Page_Load(object sender, EventArgs e)
    {
        type = (WebSvrType)Enum.Parse(typeof(WebSvrType), Request.QueryString["type"], true);
        lnkBack.NavigateUrl = type == WebSvrType.IIS ? "IisSetting.aspx" : type == WebSvrType.Apache ? "ApacheSetting.aspx" : "Nginx.aspx";
        if (!InnerSvrCls.Instance.PhpExist(type))
        {
            litMsg.Text = "没有安装PHP";
            pnlIni.Visible = false;
            return;
        }
        ini = Path.Combine(InnerSvrCls.Instance.PhpRootPath(type), "php.ini");
        if (!IsPostBack)
        {
            txtIni.Text = File.ReadAllText(ini);
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        File.WriteAllText(ini, txtIni.Text);
        litMsg.Text = "保存成功";
    }

    // Mono 在 textarea 开始标记后的换行之后写缩进, 浏览器只去掉换行: 页面不缩进地输出, 显示的 php.ini 才能原样保存
    protected override void Render(HtmlTextWriter writer)
    {
        base.Render(new HtmlTextWriter(writer.InnerWriter, ""));
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>PHP 设置</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>PHP 设置 (php.ini)</h3>
        <asp:Panel ID="pnlIni" runat="server">
            <p><asp:TextBox ID="txtIni" runat="server" TextMode="MultiLine" Rows="30" Columns="100" /></p>
            <p><asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" /></p>
        </asp:Panel>
        <p><asp:Literal ID="litMsg" runat="server" /> <asp:HyperLink ID="lnkBack" runat="server" Text="返回" /></p>
    </form>
</body>
</html>
