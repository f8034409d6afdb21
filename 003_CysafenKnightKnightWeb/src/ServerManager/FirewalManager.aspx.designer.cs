namespace Cysafen.Knight.KnightWeb.ServerManager
{
    public partial class FirewalManager
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Literal lState;

        protected global::System.Web.UI.WebControls.Button btnOpen;
    }
}
