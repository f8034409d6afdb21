/*
 * Backs up a chosen MySQL database to a typed path. Each load first checks that MySQL is
 * installed, configured and running, and otherwise redirects to Tips.aspx with a URL-encoded
 * message. The first load then fills the database list. The backup click checks its inputs, calls
 * DataBaseBak, shows the result in lblMsg and writes a log4net entry tagged with the session user
 * name.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using log4net;
using log4net.Config;

using Cysafen.Knight.Core;
namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class MysqlBackup : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string urlHead = "Tips.aspx?tips=";
            string message = string.Empty;

            #region MySQL 状态检测

            if (!InnerSvrCls.Instance.MySQLExist())
            {
                message = @"没有mysql服务;请安装mysql数据库后,重新操作";
                // Response.Redirect ends the request here, so the later checks and the list
                // binding run only when every earlier check has passed.
                Response.Redirect(urlHead + Server.UrlEncode(message));
            }

            if (InnerSvrCls.Instance.MySQLConfigureExist())
            {
                message = @"MySql链接不成功;请链接数据库;>> <a href='MysqlConfig.aspx'>链接</a>";
                Response.Redirect(urlHead + Server.UrlEncode(message));
            }

            if (!InnerSvrCls.Instance.MySQLState())
            {
                message = @"MySQL服务启动;请启动服务后,重新操作";
                Response.Redirect(urlHead + Server.UrlEncode(message));
            }
            #endregion

            if (!this.Page.IsPostBack)
            {
                try
                {
                    // Any failure while listing databases is treated as a connection problem and
                    // sends the user to the same connection tip.
                    BindDDLDatabase(InnerSvrCls.Instance.Databases(DatabaseType.MySQL));
                }
                catch
                {
                    message = @"MySql链接不成功;请链接数据库;>> <a href='MysqlConfig.aspx'>链接</a>";
                    Response.Redirect(urlHead + Server.UrlEncode(message));
                }


            }
        }


        protected void btnBackup_Click(object sender, EventArgs e)
        {
            string path = txtPath.Text;
            string dbname = ddlDatabase.SelectedValue;
            // false is passed to DataBaseBak's last parameter for every backup made from this
            // page.
            bool isscript = false;

            //检测输入
            string msg = string.Empty;
            // Empty because the placeholder entry added in BindDDLDatabase has an empty value.
            if (string.IsNullOrEmpty(dbname))
            {
                msg += "请选择数据库;";
            }
            if (string.IsNullOrEmpty(path))
            {
                msg += "请输入路径;";
            }


            // Both problems can be reported together, e.g. "请选择数据库;请输入路径;".
            if (!string.IsNullOrEmpty(msg))
            {
                ShowMsg(msg, Color.Red);
                return;
            }

            if (InnerSvrCls.Instance.DataBaseBak(DatabaseType.MySQL, dbname, path, isscript))
            {
                ShowMsg("备份成功", Color.Green);
                log4net.ILog log = log4net.LogManager.GetLogger(typeof(MysqlBackup));
                log4net.Config.XmlConfigurator.Configure();
                // Requires Session["UserName"] to be set; if it is not, ToString throws after the
                // success message has already been set.
                log.Info(string.Format("[{0}] -- 备份MySql数据库{1} 成功", Session["UserName"].ToString(), dbname));
                // The repository is configured just before this entry and shut down right after
                // it, so each logged backup sets up log4net again.
                log.Logger.Repository.Shutdown();
            }
            else
            {
                ShowMsg("备份失败", Color.Red);
                log4net.ILog log = log4net.LogManager.GetLogger(typeof(MysqlBackup));
                log4net.Config.XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] -- 备份MySql数据库{1} 失败", Session["UserName"].ToString(), dbname));
                log.Logger.Repository.Shutdown();
            }
        }

        public void BindDDLDatabase(DataSet ds)
        {
            ddlDatabase.Items.Clear();
            // The placeholder has an empty value so that the validation in btnBackup_Click catches
            // it.
            ddlDatabase.Items.Add(new ListItem("选择数据库", ""));
            // Without this, DataBind would replace the placeholder with the bound rows.
            ddlDatabase.AppendDataBoundItems = true;

            // The data set's first table must have a column named "database".
            ddlDatabase.DataTextField = "database";
            ddlDatabase.DataValueField = "database";

            ddlDatabase.DataSource = ds;
            ddlDatabase.DataBind();
        }

        /// <summary>
        /// Shared by validation and result reporting; the label keeps its text until the next call.
        /// </summary>
        public void ShowMsg(string msg, Color color)
        {
            lblMsg.ForeColor = color;
            lblMsg.Text = msg;
        }
    }
}
