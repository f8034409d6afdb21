namespace Cysafen.Knight.KnightWeb.SiteManager
{
    public partial class View
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hiddendefdoc;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hiddendomain;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl leg;
        protected global::System.Web.UI.WebControls.Panel pnlShow;
        protected global::System.Web.UI.WebControls.TextBox txtSiteName;
        protected global::System.Web.UI.WebControls.TextBox txtSitePath;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnScan;
        protected global::System.Web.UI.WebControls.TextBox txtLogPath;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnLogPath;
        protected global::System.Web.UI.WebControls.ListBox lbDomain;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl p1;
        protected global::System.Web.UI.WebControls.TextBox txtDomain;
        protected global::System.Web.UI.WebControls.LinkButton lbtnDomainAdd;
        protected global::System.Web.UI.WebControls.LinkButton lbtnDomainRemove;
        protected global::System.Web.UI.WebControls.ListBox lbDefDoc;
        protected global::System.Web.UI.WebControls.ImageButton btnUp;
        protected global::System.Web.UI.WebControls.ImageButton btnDown;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl p2;
        protected global::System.Web.UI.WebControls.TextBox txtdefdoc;
        protected global::System.Web.UI.WebControls.LinkButton lbtnDocAdd;
        protected global::System.Web.UI.WebControls.LinkButton lbtnDocRemove;
        protected global::System.Web.UI.WebControls.TextBox txtPort;
        protected global::System.Web.UI.WebControls.TextBox txtMaxNum;
        protected global::System.Web.UI.WebControls.TextBox txtMaxWidth;
        protected global::System.Web.UI.WebControls.DropDownList drlASPver;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cboIsSingleAppPool;
        protected global::System.Web.UI.WebControls.Panel pnlSet;
        protected global::System.Web.UI.WebControls.Button btnSet;
        protected global::System.Web.UI.WebControls.Button btnCancel;
        protected global::System.Web.UI.WebControls.Literal litFaile;
    }
}
