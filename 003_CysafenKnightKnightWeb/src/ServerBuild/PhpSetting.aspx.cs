/*
 * Shows and saves the php.ini of the PHP installed under the server named by ?type. Page_Load
 * resolves the type, points the back link at that server's settings page, and then either hides
 * the editor when PHP is missing or sets ini. btnSave_Click writes the text box to the path that
 * Page_Load set earlier in the same postback.
 */
using System;
using System.IO;
using System.Web.UI;
using Cysafen.Knight.Core;

namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    /// <summary>
    /// 服务器 type (IIS|Apache|Nginx) 下装的 PHP 的 php.ini: 显示并保存
    /// </summary>
    public partial class PhpSetting : System.Web.UI.Page
    {
        WebSvrType type;
        string ini;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Enum.Parse ignores case, so ?type=nginx works; a missing or unknown value throws.
            type = (WebSvrType)Enum.Parse(typeof(WebSvrType), Request.QueryString["type"], true);
            lnkBack.NavigateUrl = type == WebSvrType.IIS ? "IisSetting.aspx" : type == WebSvrType.Apache ? "ApacheSetting.aspx" : "Nginx.aspx";
            if (!InnerSvrCls.Instance.PhpExist(type))
            {
                litMsg.Text = "没有安装PHP";
                pnlIni.Visible = false;
                return;
            }
            ini = Path.Combine(InnerSvrCls.Instance.PhpRootPath(type), "php.ini");
            // Only the first GET fills the box from disk; on postback the posted text must survive
            // so that btnSave_Click saves what the user typed.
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

        /// <summary>
        /// Mono 在 textarea 开始标记后的换行之后写缩进, 浏览器只去掉换行: 页面不缩进地输出, 显示的 php.ini 才能原样保存
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(new HtmlTextWriter(writer.InnerWriter, ""));
        }
    }
}
