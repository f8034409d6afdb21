/*
 * Lists the MSSQL databases in a repeater and, when a row command fires, builds an HTML fieldset
 * naming that database's principals into the public Substring field for the markup to emit.
 * Page_Load first checks that the service exists and is running, and redirects to Tips.aspx with
 * an encoded message if either check fails. Only the first, non-postback load binds the list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Cysafen.Knight.WebServicesHelp;
using Cysafen.Knight.Core;
using log4net;
using log4net.Config;

namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class MssqlIndex : System.Web.UI.Page
    {
        /// <summary>
        /// Starts empty on every request and only Repeater1_ItemCommand fills it, so it stays empty
        /// unless a row command fired in this postback.
        /// </summary>
        public string Substring="";
        DB webDB=new DB();
        protected void Page_Load(object sender, EventArgs e)
        {
            string url = "Tips.aspx?tips=";
            string tips=string.Empty;

            if (!InnerSvrCls.Instance.MsSQLExist())
            {
                tips = "没有mssql服务;请安装mssql数据库后,重新操作";
                // Response.Redirect(string) ends the response, so the running-state check and the
                // binding run only when this check passes.
                Response.Redirect(url + Server.UrlEncode(tips));
            }

            if (!InnerSvrCls.Instance.MsSQLState())
            {
                tips = "MSSQL服务启动;请启动服务后,重新操作";
                Response.Redirect(url + Server.UrlEncode(tips));
            }

            try
            {
                if (!IsPostBack)
                {
                    BindList();
                }
            }
            catch
            {
                // Any exception from BindList ends in this redirect, not only a failed connection.
                tips = "无法操作MSSQL数据库";
                Response.Redirect(url + Server.UrlEncode(tips));
            }
        }

        public void BindList()
        {
            Repeater1.DataSource = InnerSvrCls.Instance.Databases(Core.DatabaseType.MsSql);
            Repeater1.DataBind();
        }

        protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            Substring=Substring+"<fieldset><legend>能操作" + e.CommandArgument.ToString() + "数据库的用户</legend>";
            Substring+="<ul>";
            // Only the "lbldbName" command adds list items; any other command still emits the
            // fieldset with an empty list.
            switch (e.CommandName)
            {
                case "lbldbName":
                    // The command argument serves as the database name, and the query reads only
                    // the name column of principals of types S, G, U, C and K.
                    var dt = webDB.GetDataTable(e.CommandArgument.ToString(), "select name from sys.database_principals where type in ('S','G','U','C','K')");
                    foreach (DataRow rw in dt.Rows)
                    {
                        Substring = Substring + "<li>" + rw["name"].ToString() + "</li>";
                    }
                    break;
            }
            Substring+="</ul>";
            Substring+="</fieldset>";
        }
    }
}
