/*
 * Stores a MySQL connection entered on a form through InnerSvrCls.Instance.MySqlConfig. Page_Load
 * first sends the user to Tips.aspx with a message when MySQL is missing or not running. The click
 * handler checks every field, then saves the settings, calls Databases for MySql and writes a
 * log4net entry with the password masked. ShowMsg reports each outcome on lblMsg.
 */
using System;
using System.Web;
using Cysafen.Knight.WebServicesHelp;
using Cysafen.Knight.Core.KnightConfig;
using Cysafen.Knight.KnightWeb.Common;
using Cysafen.Knight.Core;
using log4net;
using log4net.Config;

namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class MysqlConfig : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string url = "Tips.aspx?tips=";
            if (!InnerSvrCls.Instance.MySQLExist())
            {
                url += Server.UrlEncode("没有mysql服务;请安装mysql数据库后,重新操作");
                // Response.Redirect(string) ends the request, so only the first failed check
                // redirects and the second never runs.
                Response.Redirect(url);
            }
            if (!InnerSvrCls.Instance.MySQLState())
            {
                url += Server.UrlEncode("MySQL服务启动;请启动服务后,重新操作");
                Response.Redirect(url);
            }
        }


        protected void btnConnect_Click(object sender, EventArgs e)
        {
            string server = this.txtServer.Text;
            string userName = this.txtUserName.Text;
            string userPwd = this.txtUsePwd.Text;
            string userNickL = this.txtNick.Text;
            int port = 0;
            string Msg = string.Empty;
            try
            {

                // Empty or non-numeric text throws FormatException, and values outside the Int32
                // range throw OverflowException; both add the port message. Port stays 0, but the
                // non-empty message stops the method before port is used.
                port = Convert.ToInt32(this.txtPort.Text);
            }
            catch
            {
                Msg += "端口输入不正确;";
            }
            // Each check appends instead of returning, so all problems are shown at once; an empty
            // user name and password give both messages in one string.
            if (string.IsNullOrEmpty(server))
            {
                Msg += "请填写服务器信息;";
            }
            if (string.IsNullOrEmpty(userName))
            {
                Msg += "请填写用户名;";
            }
            if (string.IsNullOrEmpty(userPwd))
            {
                Msg += "请填写密码;";
            }
            if (string.IsNullOrEmpty(userNickL))
            {
                Msg += "请填写链接名称;";
            }
            if (!string.IsNullOrEmpty(Msg))
            {
                ShowMsg(Msg, System.Drawing.Color.Red);
                return;
            }
            if (InnerSvrCls.Instance.MySqlConfig(server, userName, userPwd, port, userNickL))
            {
                try
                {
                    // Any exception from here through logging, such as a null Session["UserName"],
                    // is caught and shown as 配置失败, replacing a success message already set.
                    InnerSvrCls.Instance.Databases(Core.DatabaseType.MySql);

                    ShowMsg("MySql链接成功;可从主菜单中选择其它操作了;", System.Drawing.Color.Green);

                    ILog log = LogManager.GetLogger(typeof(MysqlConfig));
                    // log4net is configured from the application config before each write and shut
                    // down after it, which closes its appenders each time.
                    XmlConfigurator.Configure();
                    log.Info(string.Format("[{0}] -- 配置MySql连接参数 成功 userName:{1},userPwd:{2},port:{3},userNickL:{4}"
                        , Session["UserName"].ToString(), userName, "******", port, userNickL));
                    log.Logger.Repository.Shutdown();
                }
                catch
                {
                    ShowMsg("配置失败", System.Drawing.Color.Red);

                }
            }
            else
            {
                ShowMsg("链接失败", System.Drawing.Color.Red);

                // This branch has no try, so a null Session["UserName"] throws out of the handler.
                ILog log = LogManager.GetLogger(typeof(MysqlConfig));
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] -- 配置MySql连接参数 失败", Session["UserName"].ToString()));
                log.Logger.Repository.Shutdown();
            }

        }

        public void ShowMsg(string msg, System.Drawing.Color color)
        {
            this.lblMsg.ForeColor = color;
            this.lblMsg.Text = msg;
        }
    }
}
