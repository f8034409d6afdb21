namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class Tips
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Literal ltTips;
    }
}
