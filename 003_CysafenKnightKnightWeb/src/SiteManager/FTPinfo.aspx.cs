/*
 * Creates an FTP user for a site named in the query string. The account's home directory is the
 * site directory looked up for the web server type held in session. The outcome appears in liTip,
 * prefixed with the encoded operation name.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Cysafen.Knight.Entity;
using Cysafen.Knight.Core;

namespace Cysafen.Knight.KnightWeb.SiteManager
{
    public partial class FTPinfo : System.Web.UI.Page
    {
        string opertype = string.Empty;
        string sitename = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Read on every request so that the click handler, which runs after Page_Load, sees
            // the same values.
            opertype = Request.QueryString["operType"];
            sitename = Request.QueryString["sitename"];
            btnSet.Text = opertype;

            leg.InnerHtml = HttpUtility.HtmlEncode(sitename + "：FTP信息" + opertype);
        }


        private void Display()
        {
            if (opertype == "设置")//设置
            {

            }
        }

        protected void btnSet_Click(object sender, EventArgs e)
        {
            // Requires Session["webtype"] to hold a WebSvrType; a missing value makes the unboxing
            // cast throw.
            WebSiteInfo webInfo = InnerSvrCls.Instance.SiteInfo((WebSvrType)Session["webtype"], sitename);
 
            liTip.Visible=true;
            int size;
            // The conditions short-circuit: an unknown site or a non-integer size such as "10MB"
            // fails before AddFTPUser is called.
            if (webInfo != null && int.TryParse(txtSize.Text.Trim(), out size) && InnerSvrCls.Instance.AddFTPUser(txtuser.Text.Trim(),txtpwd.Text.Trim(),size,webInfo.SiteDir))
            {
                liTip.Text = HttpUtility.HtmlEncode(opertype) + "成功！";
            }
            else 
            {
                liTip.Text = HttpUtility.HtmlEncode(opertype) + "失败！";
            }
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("SiteList.aspx");
        }
    }
}
