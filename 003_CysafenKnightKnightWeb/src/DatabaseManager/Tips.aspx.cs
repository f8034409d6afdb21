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
                ltTips.Text = Request["tips"];
            }
            else
            {
                ltTips.Text = "非正常操作";
            }
        }

        #endregion
    }
}
