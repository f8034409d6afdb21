/*
 * A page for creating a new MSSQL database, or attaching existing data and log files, through
 * InnerSvrCls.Instance. Page_Load applies the same missing or stopped service redirects as the
 * backup page and fills the path box with the service's database path on first load only. On every
 * request it clears the message labels before any click handler runs. Creating parses the two
 * sizes as integers and passes them on with the name and path. Attaching saves both uploads into
 * ~/temp/ and attaches the data file under a name taken from its file name, then deletes both
 * temporary files.
 */
using System;
using System.Web;
using System.Web.UI;
using Cysafen.Knight.Core;
using System.IO;
using log4net;
using log4net.Config;

namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class MssqlCreate : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            string url = "Tips.aspx?tips=";
            string tips = string.Empty;
            if (!InnerSvrCls.Instance.MsSQLExist())
            {
                tips = "没有mssql服务;请安装mssql数据库后,重新操作";
                Response.Redirect(url + Server.UrlEncode(tips));
            }
            if (!InnerSvrCls.Instance.MsSQLState())
            {
                tips = "MSSQL服务启动;请启动服务后,重新操作";
                Response.Redirect(url + Server.UrlEncode(tips));
            }
            lblCreateMsg.Text = string.Empty;
            if (!this.IsPostBack)
            {
                // Filling the path on first load only means a path the user edits survives the
                // postback that creates the database.
                txtPath.Text = InnerSvrCls.Instance.DataBasePath(DatabaseType.MSSQL);
            }
            // Click handlers run after Page_Load, so clearing the messages here makes each message
            // reflect only the click handled in the same postback.
            PageInit();
        }

        /// <summary>
        /// 页面初始化
        /// </summary>
        public void PageInit() 
        { 
            //清空提示
            this.lblAdditionalMsg.Text = string.Empty;
            this.lblCreateMsg.Text = string.Empty;
        }



        protected void btnCreate_Click(object sender, EventArgs e)
        {
            string dbname = txtDBName.Text;
            int size, logSize;
            // If either size fails int.TryParse, for example "abc" or empty text, creation stops.
            // Negative numbers still parse and pass through to DataBaseCrt.
            if (!int.TryParse(txtDBSize.Text, out size) || !int.TryParse(txtDBLogSize.Text, out logSize))
            {
                lblCreateMsg.ForeColor = System.Drawing.Color.Red;
                lblCreateMsg.Text = "大小输入不正确";
                return;
            }
            string path = txtPath.Text;

            if (InnerSvrCls.Instance.DataBaseCrt(DatabaseType.MSSQL, dbname, size, path, logSize))//创建数据库成功
            {
                lblCreateMsg.ForeColor = System.Drawing.Color.Green;
                lblCreateMsg.Text = "创建数据库成功";
                txtDBName.Text = string.Empty;
                // After a successful create, the form resets to the defaults of 10 and 3 for the
                // next database.
                txtDBSize.Text = "10";
                txtDBLogSize.Text = "3";


                ILog log = LogManager.GetLogger(typeof(MssqlCreate));//log4Net
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] --成功MSSQL创建数据库{1}",Session["UserName"].ToString(),dbname));
                log.Logger.Repository.Shutdown();
            }
            else
            {
                lblCreateMsg.ForeColor = System.Drawing.Color.Red;
                lblCreateMsg.Text = "创建失败";
                ILog log = LogManager.GetLogger(typeof(MssqlCreate));//log4Net
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] --创建MSSQL数据库{1}失败",Session["UserName"].ToString(),dbname));
                log.Logger.Repository.Shutdown();
            }
        }

        protected void btnAdditional_Click(object sender, EventArgs e)
        {
            //数据有效性判断
            if (!fileDb.HasFile)//数据库文件检查
            {
                lblAdditionalMsg.ForeColor = System.Drawing.Color.Red;
                lblAdditionalMsg.Text = "请选择数据库文件";
                return;
            }
            if (!fileDbLog.HasFile)//数据库日志文件检查
            {
                lblAdditionalMsg.ForeColor = System.Drawing.Color.Red;
                lblAdditionalMsg.Text = "请选择数据库日志文件";
                return;
            }
           
             //获取数据库文件路径
            string tempPath = Server.MapPath("~/temp/");//临时保存目录
            string path = tempPath;//必须加这么一个临时变量
            if (!Directory.Exists(path))//检查目录是否存在,不存在则建立
            {
                Directory.CreateDirectory(path);
            }

            string dbfileName = fileDb.FileName;//数据库文件名
            // The database name is the data file's name without its extension, so shop.mdf
            // attaches as shop.
            string dbname = Path.GetFileNameWithoutExtension(dbfileName);//数据库名 
            
            string tips = string.Empty;

            try
            {
                // path becomes the full data file path passed to DataBaseAttach. The log file is
                // saved beside it in the same folder, but its path is not passed.
                path += dbfileName;
                fileDb.SaveAs(path);//保存操作
                
            }
            catch
            {
                tips += "数据库文件上传失败;";
            }

            string dbfileLogName = fileDbLog.FileName;
            try
            {
                string logPath = tempPath + dbfileLogName;
                fileDbLog.SaveAs(logPath);//保存操作
                
            }
            catch
            {
                lblAdditionalMsg.ForeColor = System.Drawing.Color.Red;
                tips += "数据库文件上传失败;";
            }
            //判断文件上传是否失败
            if (!string.IsNullOrEmpty(tips) )
            {
                lblAdditionalMsg.ForeColor = System.Drawing.Color.Red;
                lblAdditionalMsg.Text = tips;
                return;
            }
            //开始附加数据库
            if (InnerSvrCls.Instance.DataBaseAttach(DatabaseType.MSSQL, path,dbname))
            {
                lblAdditionalMsg.ForeColor = System.Drawing.Color.Green;
                lblAdditionalMsg.Text = "附加数据库成功";

                ILog log = LogManager.GetLogger(typeof(MssqlCreate));//log4Net
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] --成功附加mssql数据库{1}",Session["UserName"].ToString(),dbname));
                log.Logger.Repository.Shutdown();

            }
            else
            {
                lblAdditionalMsg.ForeColor = System.Drawing.Color.Red;
                lblAdditionalMsg.Text = "操作失败";
                ILog log = LogManager.GetLogger(typeof(MssqlCreate));//log4Net
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] --附加MSSQL数据库{1}失败",Session["UserName"].ToString(),dbname));
                log.Logger.Repository.Shutdown();
            }

            //删除临时文件
            try
            {
                // Both temp files are removed whatever the attach outcome, and delete errors are
                // swallowed.
                File.Delete(path);
                File.Delete(tempPath + dbfileLogName);
            }
            catch
            { }
        }



    }
}
