namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    public partial class PhpSetting
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel pnlIni;
        protected global::System.Web.UI.WebControls.TextBox txtIni;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Literal litMsg;
        protected global::System.Web.UI.WebControls.HyperLink lnkBack;
    }
}
