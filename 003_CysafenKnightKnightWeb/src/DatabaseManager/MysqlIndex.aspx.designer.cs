namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class MysqlIndex
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Repeater Repeater1;

        protected global::System.Web.UI.WebControls.Button btnRefresh;
    }
}
