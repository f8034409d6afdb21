namespace Cysafen.Knight.KnightWeb.SiteManager
{
    public partial class AddSiteResult
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Literal msg;
    }
}
