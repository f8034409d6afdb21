/*
 * Page code-behind whose Page_Load does nothing, so the page shows only its markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Cysafen.Knight.Entity;
using Cysafen.Knight.WebServicesHelp;
using Cysafen.Knight.InnerService;

namespace Cysafen.Knight.KnightWeb.SystemTools
{
    public partial class Processes : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
