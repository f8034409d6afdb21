namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class MssqlBackup
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlDatabase;
        protected global::System.Web.UI.WebControls.TextBox txtPath;
        protected global::System.Web.UI.WebControls.Button btnBackup;
        protected global::System.Web.UI.WebControls.Label lblMsg;
        protected global::System.Web.UI.WebControls.TextBox txtDBNameBackup;
        protected global::System.Web.UI.WebControls.FileUpload fileBackup;
        protected global::System.Web.UI.WebControls.Button btnRestore;
        protected global::System.Web.UI.WebControls.Label lblRestoreMsg;
    }
}
