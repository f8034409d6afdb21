namespace Cysafen.Knight.KnightWeb.ServerBuild
{
    public partial class MysqlSetting
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel pnlInstall;
        protected global::System.Web.UI.WebControls.Panel pnlSetting;
        protected global::System.Web.UI.WebControls.Literal litVer;
        protected global::System.Web.UI.WebControls.Literal litPath;
        protected global::System.Web.UI.WebControls.LinkButton lbtnStart;
        protected global::System.Web.UI.WebControls.LinkButton lbtnStop;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cbxPort;
        protected global::System.Web.UI.WebControls.TextBox txtPort;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cbxPwd;
        protected global::System.Web.UI.WebControls.TextBox txtPwd1;
        protected global::System.Web.UI.WebControls.TextBox txtPwd2;
        protected global::System.Web.UI.WebControls.Button btnOK;
        protected global::System.Web.UI.WebControls.Literal litTip;
    }
}
