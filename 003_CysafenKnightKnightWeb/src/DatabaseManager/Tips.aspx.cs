/*
 * Shows the message passed as the tips request value, HTML-encoded, or a fixed notice when the
 * value is missing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class Tips : System.Web.UI.Page
    {
        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["tips"] != null)
            {
                // 提示文字编码后显示; 只有各页给的 MysqlConfig 链接保留为链接
                string link = "<a href='MysqlConfig.aspx'>链接</a>";
                // For example, a tip containing <b> is shown as the literal characters, while the
                // exact anchor text sent by DatabaseService still matches after encoding and is
                // restored.
                ltTips.Text = Server.HtmlEncode(Request["tips"]).Replace(Server.HtmlEncode(link), link);
            }
            else
            {
                ltTips.Text = "非正常操作";
            }
        }

        #endregion
    }
}
