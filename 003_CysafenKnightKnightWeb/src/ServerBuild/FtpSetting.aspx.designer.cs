namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    public partial class FtpSetting
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
