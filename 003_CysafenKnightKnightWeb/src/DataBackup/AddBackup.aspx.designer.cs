namespace Cysafen.Knight.KnightWeb.DataBackup
{
    public partial class AddBackup
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel pnlNav;
        protected global::System.Web.UI.WebControls.DropDownList drDbType;
        protected global::System.Web.UI.WebControls.DropDownList drDbList;
        protected global::System.Web.UI.WebControls.DropDownList drBackupType;
        protected global::Cysafen.Knight.KnightWeb.Controls.Calendar txtExeTime;
        protected global::System.Web.UI.WebControls.DropDownList drSelect;
        protected global::System.Web.UI.WebControls.Label lblHour;
        protected global::System.Web.UI.WebControls.DropDownList drHour;
        protected global::System.Web.UI.WebControls.Label lblMinit;
        protected global::System.Web.UI.WebControls.DropDownList DropDownList1;
        protected global::System.Web.UI.WebControls.TextBox txtPath;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnScan;
        protected global::System.Web.UI.WebControls.CheckBox chkLocal;
        protected global::System.Web.UI.WebControls.Button btnAdd;
        protected global::System.Web.UI.WebControls.Button btnCancel;
        protected global::System.Web.UI.WebControls.Literal liAddtip;
    }
}
