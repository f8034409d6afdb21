namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class MysqlCreate
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtDBName;
        protected global::System.Web.UI.WebControls.TextBox txtPath;
        protected global::System.Web.UI.WebControls.TextBox txtDBSize;
        protected global::System.Web.UI.WebControls.TextBox txtDBLogSize;
        protected global::System.Web.UI.WebControls.Button btnCreate;
        protected global::System.Web.UI.WebControls.Label lblCreateMsg;
        protected global::System.Web.UI.WebControls.TextBox txtAddtionalName;
        protected global::System.Web.UI.WebControls.Button btnAdditional;
        protected global::System.Web.UI.WebControls.Label lblAdditionalMsg;
    }
}
