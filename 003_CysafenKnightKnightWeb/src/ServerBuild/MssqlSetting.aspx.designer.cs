namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    public partial class MssqlSetting
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
