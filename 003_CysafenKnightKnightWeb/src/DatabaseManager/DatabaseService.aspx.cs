/*
 * Shows whether the SQL Server and MySQL services exist and are running, and lets the user switch
 * each one with a button. Page_Load redraws both panels. Each click handler reads the live state
 * from InnerSvrCls.Instance, asks DatabaseStatus for the opposite state, logs the action under the
 * session user name, and then redraws its own panel. Button captions come from the live state, so
 * each one names the action the next click takes.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Cysafen.Knight.Core;
using Cysafen.Knight.InnerService;
using log4net;
using log4net.Config;

namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class DatabaseService : System.Web.UI.Page
    {
        #region events
        /// <summary>
        /// Both panels are redrawn on every request, postbacks included. On a button postback this
        /// runs before the click handler, so the handler must redraw its panel again after the
        /// change.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            this.DisplayMSSQL();
            this.DisplayMySQL();
        }
        #endregion

        #region 方法

        /// <summary>
        /// MSSQL
        /// </summary>
        public void DisplayMSSQL()
        {
            // When the service is absent, only the not-installed panel shows and no state query is
            // made. Otherwise btnMSSQL gets the caption opposite to the current state: stop while
            // running, start while stopped.
            bool rExistMSSQL = InnerSvrCls.Instance.MsSQLExist();
            if (rExistMSSQL)
            {
                pnlMSSQL.Visible = true;
                pnlMSSQLNotExist.Visible = false;
                this.ltMSSQLDesc.Text = "<big>提供数据的存储、处理和受控访问，并提供快速的事务处理。</big>";
                bool rStateMSSQL = InnerSvrCls.Instance.MsSQLState();
                if (rStateMSSQL)
                {
                    this.ltMSSQLState.Text = "<span style='color:green'>已启动</span>";
                    this.btnMSSQL.Text = "停止服务";

                }
                else
                {
                    this.ltMSSQLState.Text = "<span style='color:red'>已停止</span>";
                    this.btnMSSQL.Text = "启动服务";
                }
            }
            else
            {
                pnlMSSQL.Visible = false;
                pnlMSSQLNotExist.Visible = true;
            }
        }

        /// <summary>
        /// MySQL
        /// </summary>
        public void DisplayMySQL()
        {
            // Follows the same pattern as DisplayMSSQL, except that ltMySQLDesc keeps whatever
            // text the markup gives it.
            bool rExistMySQL = InnerSvrCls.Instance.MySQLExist();
            if (rExistMySQL)
            {
                pnlMySQL.Visible = true;
                pnlMySQLNotExist.Visible = false;

                bool rStateMySQL = InnerSvrCls.Instance.MySQLState();
                if (rStateMySQL)
                {
                    this.ltMySQLState.Text = "<span style='color:green'>已启动</span>";
                    this.btnMySQL.Text = "停止服务";

                }
                else
                {
                    this.ltMySQLState.Text = "<span style='color:red'>已停止</span>";
                    this.btnMySQL.Text = "启动服务";
                }

            }
            else
            {
                pnlMySQL.Visible = false;
                pnlMySQLNotExist.Visible = true;
            }
        }
        #endregion

        #region 操作
        /// <summary>
        /// Reads the live state rather than the caption, then requests the opposite: false when
        /// running, true when stopped. Session["UserName"] must be set, or ToString throws after
        /// the status change has already been requested and before the panel is redrawn.
        /// </summary>
        protected void btnMSSQL_Click(object sender, EventArgs e)
        {
            bool rStateMSSQL = InnerSvrCls.Instance.MsSQLState();
            if (rStateMSSQL)
            {
                InnerSvrCls.Instance.DatabaseStatus(DatabaseType.MsSql, false);
                ILog log = LogManager.GetLogger(typeof(DatabaseService));
                // Configure loads the log4net settings before the entry is written, and Shutdown
                // closes the appenders afterwards so the line is flushed. Every handler call
                // repeats both steps.
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}]-- 启动MsSql服务", Session["UserName"].ToString()));
                log.Logger.Repository.Shutdown();

            }
            else
            {
                InnerSvrCls.Instance.DatabaseStatus(DatabaseType.MsSql, true);
                ILog log = LogManager.GetLogger(typeof(DatabaseService));
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}]-- 关闭MsSql服务", Session["UserName"].ToString()));
                log.Logger.Repository.Shutdown();
            }


            this.DisplayMSSQL();
        }
        protected void btnMySQL_Click(object sender, EventArgs e)
        {
            string ToUrl = "Tips.aspx?tips=";
            string ToMsg = string.Empty;

            // Response.Redirect with only a URL ends the response. So when MySQLConfigureExist
            // returns true, the toggle below never runs and the user lands on Tips with the
            // URL-encoded message.
            if (InnerSvrCls.Instance.MySQLConfigureExist())
            {
                ToMsg = "MySql链接不成功;请链接数据库;>> <a href='MysqlConfig.aspx'>链接</a>";
                Response.Redirect(ToUrl + Server.UrlEncode(ToMsg));
            }
            bool rStateMySQL = InnerSvrCls.Instance.MySQLState();
            if (rStateMySQL)
            {
                InnerSvrCls.Instance.DatabaseStatus(DatabaseType.MySql, false);
                ILog log = LogManager.GetLogger(typeof(DatabaseService));
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] -- 启动Mysql服务", Session["UserName"].ToString()));
                log.Logger.Repository.Shutdown();
            }
            else
            {
                InnerSvrCls.Instance.DatabaseStatus(DatabaseType.MySql, true);
                ILog log = LogManager.GetLogger(typeof(DatabaseService));
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] -- 关闭Mysql服务", Session["UserName"].ToString()));
                log.Logger.Repository.Shutdown();
            }


            this.DisplayMySQL();
        }
        #endregion
    }
}
