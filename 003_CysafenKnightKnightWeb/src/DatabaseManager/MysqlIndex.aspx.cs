/*
 * Shows the MySQL databases in a Repeater and, on a row command, the users allowed on the chosen
 * database. Page_Load runs three service checks in order and redirects to Tips.aspx with a
 * URL-encoded message on the first that fails. The list is bound only after all three pass, and
 * only on the first load. An exception while binding also redirects with the connection tip.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using log4net;
using Cysafen.Knight.Core;
using Cysafen.Knight.InnerService;
using Cysafen.Knight.WebServicesHelp;

namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class MysqlIndex : System.Web.UI.Page
    {

        /// <summary>
        /// Holds the HTML fragment built by Repeater1_ItemCommand; it starts empty on each request.
        /// </summary>
        public string Substring = "";
        DB webDB = new DB();

        protected void Page_Load(object sender, EventArgs e) {
            string tips = "Tips.aspx?tips=";
            string mstip = string.Empty;
            //检测是否有mysql
            if (!InnerSvrCls.Instance.MySQLExist()) {
                mstip = "没有mysql服务;请安装mysql数据库后,重新操作";
                Response.Redirect(tips + Server.UrlEncode(mstip));
                return;
            }
            //检测mysql是否配置
            else if (InnerSvrCls.Instance.MySQLConfigureExist()) {
                mstip = "MySql链接不成功;请链接数据库;>> <a href='MysqlConfig.aspx'>链接</a>";
                Response.Redirect(tips + Server.UrlEncode(mstip));
                return;
            }
            //检测是否启动mysql
            else if (!InnerSvrCls.Instance.MySQLState()) {
                mstip = "MySQL服务启动;请启动服务后,重新操作";
                Response.Redirect(tips + Server.UrlEncode(mstip));
                return;
            }
            else {
                try {
                    // Postbacks, such as a row command, do not rebind the list.
                    if (!IsPostBack) {
                        BindList();
                    }
                }
                catch {
                    mstip = "MySql链接不成功;请链接数据库;>> <a href='MysqlConfig.aspx'>链接</a>";
                    Response.Redirect(tips + Server.UrlEncode(mstip));
                    return;
                }
            }

        }

        public void BindList() {
            Repeater1.DataSource = InnerSvrCls.Instance.Databases(DatabaseType.MySql);
            Repeater1.DataBind();
        }

        protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e) {
            // The fieldset header is written for every command, even when no users are looked up.
            Substring += "<fieldset><legend>能操作" + e.CommandName + "数据库的用户</legend>";
            Substring += "<ul>";
            // Users are looked up only when CommandArgument is "lbldbName"; any other argument
            // leaves an empty list inside the fieldset.
            if (e.CommandArgument.ToString() == "lbldbName") {
                ArrayList list = webDB.GetDbUser(e.CommandName);
                foreach (string user in list) {
                    // Each user becomes one list item, so a database with no users gives an empty
                    // ul.
                    Substring += "<li>" + user + "</li>";
                }
            }
            Substring += "</ul>";
            Substring += "</fieldset>";
        }
    }
}
