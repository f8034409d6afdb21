namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class DatabaseService
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel pnlMSSQL;
        protected global::System.Web.UI.WebControls.Literal ltMSSQLDesc;
        protected global::System.Web.UI.WebControls.Literal ltMSSQLState;
        protected global::System.Web.UI.WebControls.Button btnMSSQL;
        protected global::System.Web.UI.WebControls.Panel pnlMSSQLNotExist;
        protected global::System.Web.UI.WebControls.Panel pnlMySQL;
        protected global::System.Web.UI.WebControls.Literal ltMySQLDesc;
        protected global::System.Web.UI.WebControls.Literal ltMySQLState;
        protected global::System.Web.UI.WebControls.Button btnMySQL;
        protected global::System.Web.UI.WebControls.Panel pnlMySQLNotExist;
    }
}
