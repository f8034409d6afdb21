namespace Cysafen.Knight.KnightWeb.ServerManager
{
    public partial class RemoteDesktop
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel PnlRemoteDesk;
        protected global::System.Web.UI.WebControls.Literal liState;
        protected global::System.Web.UI.WebControls.Button btnState;
        protected global::System.Web.UI.WebControls.Literal liStateTip;
        protected global::System.Web.UI.WebControls.Literal liPort;
        protected global::System.Web.UI.WebControls.Literal liChange;
        protected global::System.Web.UI.WebControls.TextBox txtPort;
        protected global::System.Web.UI.WebControls.Button btnSave;
    }
}
