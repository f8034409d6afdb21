namespace Cysafen.Knight.KnightWeb
{
    public partial class ModifyPwd
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtName;
        protected global::System.Web.UI.WebControls.TextBox txtPwd1;
        protected global::System.Web.UI.WebControls.TextBox txtPwd2;
        protected global::System.Web.UI.WebControls.Button btnOK;
        protected global::System.Web.UI.WebControls.Label lbMsg;
    }
}
