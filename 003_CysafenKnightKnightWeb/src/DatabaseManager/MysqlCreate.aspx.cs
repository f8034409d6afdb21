/*
 * Creates a MySQL database from a name, data size, log size and path, or attaches one from files
 * already uploaded into ~/temp/. Page_Load redirects to Tips.aspx if MySQL is missing, if
 * MySQLConfigureExist returns true, or if the service is not running. On first load it fills the
 * path box from the service. Both actions report the result in a colored label and write a log4net
 * entry tagged with Session["UserName"]. The attach action relies on the upload page having saved
 * files into that same temp folder, and it empties the folder afterwards.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using Cysafen.Knight.WebServicesHelp;
using log4net;
using log4net.Config;

namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class MysqlCreate : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string url = "Tips.aspx?tips=";
            string tips=string.Empty;
            // Each failed check redirects, and Response.Redirect ends the response, so a later
            // check runs only when the earlier ones pass.
            if (!InnerSvrCls.Instance.MySQLExist())
            {
                tips = "没有mysql服务;请安装mysql数据库后,重新操作";
                Response.Redirect(url + Server.UrlEncode(tips));
            }
            if (InnerSvrCls.Instance.MySQLConfigureExist())
            {
                tips = "MySql链接不成功;请链接数据库;>> <a href='MysqlConfig.aspx'>链接</a>";
                Response.Redirect(url + Server.UrlEncode(tips));
            }
            if(!InnerSvrCls.Instance.MySQLState())
            {
                tips = "MySQL服务启动;请启动服务后,重新操作";
                Response.Redirect(url + Server.UrlEncode(tips));
            }

            // Labels keep their text in view state, so this clears a message left over from an
            // earlier postback.
            lblCreateMsg.Text = string.Empty;

            if (!this.Page.IsPostBack)
            {
                try
                {
                    // Runs only on first load, so a path the user has edited survives postbacks. A
                    // failure here is reported as a connection problem.
                    txtPath.Text = InnerSvrCls.Instance.DataBasePath(Core.DatabaseType.MySql);
                }
                catch
                {
                    tips = "MySql链接不成功;请链接数据库;>> <a href='MysqlConfig.aspx'>链接</a>";
                    Response.Redirect(url + Server.UrlEncode(tips));
                }
            }
        }

        protected void btnCreate_Click(object sender, EventArgs e)
        {
            string dbName = txtDBName.Text;
            int dbSize, dbLogSize;
            // Both sizes must parse as whole numbers. For example, "10" and "3" pass, while "10MB"
            // or an empty box stops here. If the first parse fails, the second box is not read.
            if (!int.TryParse(txtDBSize.Text, out dbSize) || !int.TryParse(txtDBLogSize.Text, out dbLogSize))
            {
                lblCreateMsg.ForeColor = System.Drawing.Color.Red;
                lblCreateMsg.Text = "大小输入不正确";
                return;
            }
            string fileP = txtPath.Text;

            if (InnerSvrCls.Instance.DataBaseCrt(Core.DatabaseType.MySql, dbName, dbSize, fileP, dbLogSize))
            {
                lblCreateMsg.ForeColor = System.Drawing.Color.Green;
                lblCreateMsg.Text = "创建数据库成功";

                // After a successful create, the form resets to an empty name and the default
                // sizes 10 and 3.
                txtDBName.Text = string.Empty;
                txtDBSize.Text = "10";
                txtDBLogSize.Text = "3";

                // Session["UserName"] must be set, or ToString throws before the entry is written.
                // The logger is configured for each entry.
                ILog log = LogManager.GetLogger(typeof(MysqlCreate));
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] -- 创建MySql 数据库 {1} 成功", Session["UserName"].ToString(), dbName));
                // Shutting down the repository after each entry is why every log call in these
                // pages runs XmlConfigurator.Configure first.
                log.Logger.Repository.Shutdown();
            }
            else
            {
                lblCreateMsg.ForeColor = System.Drawing.Color.Red;
                lblCreateMsg.Text = "创建失败";

                ILog log = LogManager.GetLogger(typeof(MysqlCreate));
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] -- 创建MySql 数据库 {1} 失败", Session["UserName"].ToString(), dbName));
                log.Logger.Repository.Shutdown();
            }
        }

        protected void btnAdditional_Click(object sender, EventArgs e)
        {
            string path = null;
            try
            {
                // If MapPath throws, path stays null and the user sees the same message as when
                // nothing was uploaded.
                path = Server.MapPath("~/temp/");
            }
            catch { }

            if (string.IsNullOrEmpty(path))
            {
                lblAdditionalMsg.ForeColor = System.Drawing.Color.Red;
                lblAdditionalMsg.Text = "请先上传文件";
                return;
            }
            DirectoryInfo di = new DirectoryInfo(path);
            // Files and subfolders both count, so any entry in the folder counts as an upload.
            if (di.GetFileSystemInfos().Length == 0)
            {
                lblAdditionalMsg.ForeColor = System.Drawing.Color.Red;
                lblAdditionalMsg.Text = "请先上传文件";
                return;
            }
            string dbName = txtAddtionalName.Text;
            if (string.IsNullOrEmpty(dbName))
            {
                lblAdditionalMsg.ForeColor = System.Drawing.Color.Red;
                lblAdditionalMsg.Text = "请填写数据库名";
                return;
            }
            // The whole temp folder path is passed, not a single file.
            if (InnerSvrCls.Instance.DataBaseAttach(Core.DatabaseType.MySql, dbName, path))
            {
                lblAdditionalMsg.ForeColor = System.Drawing.Color.Green;
                lblAdditionalMsg.Text = "附加数据成功";

                ILog log = LogManager.GetLogger(typeof(MysqlCreate));
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] -- 附加MySql 数据库 {1} 成功", Session["UserName"].ToString(), dbName));
                log.Logger.Repository.Shutdown();
            }
            else
            {
                lblAdditionalMsg.ForeColor = System.Drawing.Color.Red;
                lblAdditionalMsg.Text = "操作失败";

                ILog log = LogManager.GetLogger(typeof(MysqlCreate));
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] -- 附加MySql 数据库 {1} 失败", Session["UserName"].ToString(), dbName));
                log.Logger.Repository.Shutdown();
            }
            // Runs after both success and failure: the folder and its contents are deleted and
            // then recreated empty, so the next attach needs a new upload. Errors here are
            // ignored.
            try
            {
                Directory.Delete(path, true);
                Directory.CreateDirectory(path);
            }
            catch { }
        }
    }
}
