/*
 * Shows the "msg" query value in a literal after HTML-encoding it, so any markup in the message
 * appears as text. Without the value, the literal keeps its markup default.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Cysafen.Knight.KnightWeb.SiteManager
{
    public partial class AddSiteResult : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["msg"] != null)
            {
                msg.Text = Server.HtmlEncode(Request.QueryString["msg"]);
            }
        }
    }
}
