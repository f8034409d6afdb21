/*
 * Server monitor page with no server-side logic. UserRightsHttpModule lets requests to it through
 * without a login check.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Cysafen.Knight.KnightWeb.ServerManager
{
    public partial class ServerMonitor : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
