/*
 * Page_Load does nothing, so this ServerBuild index page renders only its markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    public partial class index : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
