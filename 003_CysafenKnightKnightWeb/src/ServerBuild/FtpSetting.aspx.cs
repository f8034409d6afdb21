/*
 * Page class whose load handler is empty; it has no server-side logic of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    public partial class FtpSetting : System.Web.UI.Page
    {
        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        #endregion
    }
}
