/*
 * Code-behind for the MSSQL settings page; its load handler does nothing, so the markup alone
 * drives the page.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    public partial class MssqlSetting : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
