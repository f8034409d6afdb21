/*
 * Lets a signed-in user run one SQL statement against SQL Server through
 * InnerSvrCls.Instance.ExecNonQuery and shows the outcome in lblMsg. Page_Load sends every
 * request, postbacks included, to Tips while the service is missing or stopped, so the click
 * handler only runs while the service is up. Both success and failure are logged with the session
 * user name and the statement text.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using Cysafen.Knight.Core;
using Cysafen.Knight.InnerService;
using log4net;
using log4net.Config;

namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class MssqlExecute : System.Web.UI.Page
    {
        #region 事件
        protected void Page_Load(object sender, EventArgs e)
        {

            string ToUrl = "Tips.aspx?tips=";
            string ToMsg = string.Empty;

            #region 判断环境

            // The first failing check ends the response at its redirect, so the running-state
            // check is reached only when the service exists.
            if (!InnerSvrCls.Instance.MsSQLExist())
            {
                ToMsg = "没有mssql服务;请安装mssql数据库后,重新操作";
                Response.Redirect(ToUrl + Server.UrlEncode(ToMsg));
            }

            if (!InnerSvrCls.Instance.MsSQLState())//mssql处于停用状态
            {
                ToMsg = "MSSQL服务启动;请启动服务后,重新操作";
                Response.Redirect(ToUrl + Server.UrlEncode(ToMsg));
            }

            #endregion
        }

        protected void btnCreate_Click(object sender, EventArgs e)
        {
            string createstr = txtSQL.Text;

            if (string.IsNullOrEmpty(createstr))
            {
                this.ShowMsg("sql字符串不能为空", Color.Red);
                return;
            }

            #region 调用底层方法
            // Only a boolean comes back, so no row count or error detail reaches the page. On
            // success the box is cleared; on failure the statement stays in the box for editing.
            bool rValue = InnerSvrCls.Instance.ExecNonQuery(DatabaseType.MsSql, createstr);
            if (rValue)
            {
                this.ShowMsg("执行成功", Color.Green);
                this.txtSQL.Text = string.Empty;
                ILog log = LogManager.GetLogger(typeof(MssqlExecute));
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] --成功执行MSSQL数据库sql语句 {1}", Session["UserName"].ToString(),createstr));
                log.Logger.Repository.Shutdown();
                return;
            }
            else
            {
                this.ShowMsg("执行失败", Color.Red);
                ILog log = LogManager.GetLogger(typeof(MssqlExecute));
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] --执行MSsql数据库sql语句 {1}失败", Session["UserName"].ToString(), createstr));
                log.Logger.Repository.Shutdown();
            }
            #endregion
        }

        public void ShowMsg(string msg, Color color)
        {
            this.lblMsg.ForeColor = color;
            this.lblMsg.Text = msg;

        }
        #endregion
    }
}
