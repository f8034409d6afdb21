/*
 * Sets up a MySQL database for a site named in the query string. The operation label and the site
 * name are read on every request, so the click handler can use them after a postback, and both are
 * HTML-encoded before display.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Cysafen.Knight.Core;

namespace Cysafen.Knight.KnightWeb.SiteManager
{
    public partial class DataBaseInfo : System.Web.UI.Page
    {
        string opertype = string.Empty;
        string sitename = string.Empty;
        /// <summary>
        /// Page_Load runs before postback event handlers, so opertype and sitename are set by the
        /// time btnSet_Click reads them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            opertype = Request.QueryString["operType"];
            sitename = Request.QueryString["sitename"];
            btnSet.Text = opertype;

            // The query values are HTML-encoded before they go into the legend markup.
            leg.InnerHtml = HttpUtility.HtmlEncode(sitename + "：数据库" + opertype);
        }

        private void Display()
        {
            if (opertype == "设置")//设置
            {

            }
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("SiteList.aspx");
        }

        protected void btnSet_Click(object sender, EventArgs e)
        {
            liTip.Visible = true;

            // Passes the site name together with the typed database name, user and password, and
            // reports only success or failure.
            bool ok = new WebServicesHelp.DB().AutoDbCrt(DatabaseType.MySql, sitename, txtname.Text, txtuser.Text, txtpwd.Text);
            liTip.Text = HttpUtility.HtmlEncode(opertype) + (ok ? "成功！" : "失败！");
        }
    }
}
