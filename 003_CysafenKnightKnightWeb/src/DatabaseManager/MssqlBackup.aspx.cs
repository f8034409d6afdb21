/*
 * A page for backing up and restoring MSSQL databases through InnerSvrCls.Instance. Page_Load
 * redirects to a tips page when MSSQL is missing or not running, and fills the database drop-down
 * on first load only. The backup button validates the chosen database and target path, asks the
 * service for a backup, then shows and logs the result with the session user name. The restore
 * button saves the uploaded backup under ~/temp/ and asks the service to restore it into the typed
 * database name. It then reports and logs the outcome and deletes the temporary file.
 */
using System;
using System.Web;
using System.Web.UI;
using Cysafen.Knight.Core;
using System.Data;
using System.IO;
using log4net;
using log4net.Config;

namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class MssqlBackup : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            string url = "Tips.aspx?tips=";
            string tips = string.Empty;
            if (!InnerSvrCls.Instance.MsSQLExist())
            {
                tips = "没有mssql服务;请安装mssql数据库后,重新操作";
                // The one-argument Response.Redirect ends the response, so the service-state check
                // below is not reached after this redirect.
                Response.Redirect(url + Server.UrlEncode(tips));
            }
            if (!InnerSvrCls.Instance.MsSQLState())
            {
                tips = "MSSQL服务启动;请启动服务后,重新操作";
                Response.Redirect(url + Server.UrlEncode(tips));
            }
            if (!this.IsPostBack)
            {
                // Binding on first load only keeps the user's selection across postbacks, because
                // rebinding would reset SelectedValue before btnBackup_Click reads it.
                BindDDLDatabase(InnerSvrCls.Instance.Databases(DatabaseType.MSSQL));
            }
        }

        protected void btnBackup_Click(object sender, EventArgs e)
        {
            //接受数据
            string path = txtPath.Text;
            string dbname = ddlDatabase.SelectedValue;
            // This flag is passed to DataBaseBak as is and stays false on this page.
            bool fileSizeIsChange = false;

            //数据有效性判断
            string tips = string.Empty;
            if (string.IsNullOrEmpty(dbname))
            {
                tips += "请选择数据库;";
            }
            if (string.IsNullOrEmpty(path))
            {
                tips += "请输入路径;";
            }
            // Both hints accumulate, so an empty database and an empty path are reported together
            // and no backup is attempted.
            if (!string.IsNullOrEmpty(tips))
            {
                this.ShowMsg(tips, System.Drawing.Color.Red);
                return;
            }

            //开始备份数据
            if (InnerSvrCls.Instance.DataBaseBak(DatabaseType.MSSQL, dbname, path, fileSizeIsChange))
            {
                this.ShowMsg("备份成功", System.Drawing.Color.Green);

                ILog log = LogManager.GetLogger(typeof(MssqlBackup));//log4Net
                // log4net is configured from the XML config on every call and its repository is
                // shut down after the single entry. Session["UserName"] must be set here, or
                // ToString() throws NullReferenceException.
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] --MSSQL数据库{1}成功备份到位置{2}",Session["UserName"].ToString(),dbname,path));
                log.Logger.Repository.Shutdown();
            }
            else
            {
                this.ShowMsg("备份失败", System.Drawing.Color.Red);
                ILog log = LogManager.GetLogger(typeof(MssqlBackup));//log4Net
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] --备份MSSQL数据库{1}失败",Session["UserName"].ToString(),dbname));
                log.Logger.Repository.Shutdown();
            }
        }

        /// <summary>
        /// 绑定ddl数据库列表
        /// </summary>
        /// <param name="ds"></param>
        public void BindDDLDatabase(DataSet ds)
        {
            this.ddlDatabase.Items.Clear();
            // The first item is a placeholder with an empty value. AppendDataBoundItems keeps it
            // when DataBind adds the rows, and its empty value is what btnBackup_Click treats as
            // no database chosen.
            this.ddlDatabase.Items.Add(new System.Web.UI.WebControls.ListItem("选择数据库", ""));
            this.ddlDatabase.AppendDataBoundItems = true;

            // With no DataMember set, the DataSet's first table is bound, and its rows must expose
            // a name column, which is used as both the display text and the value.
            ddlDatabase.DataTextField = "name";
            ddlDatabase.DataValueField = "name";
            ddlDatabase.DataSource = ds;
            ddlDatabase.DataBind();
        }

        /// <summary>
        /// 显示信息 
        /// </summary>
        /// <param name="msg">信息</param>
        /// <param name="color">颜色</param>
        public void ShowMsg(string msg, System.Drawing.Color color)
        {
            this.lblMsg.ForeColor = color;
            lblMsg.Text = msg;
        }

        protected void btnRestore_Click(object sender, EventArgs e)
        {
            //数据有效性判断
            if (!fileBackup.HasFile)//数据库备份文件检查
            {
                lblRestoreMsg.ForeColor = System.Drawing.Color.Red;
                lblRestoreMsg.Text = "请选择数据库备份文件";
                return;
            }

            string tempPath = Server.MapPath("~/temp/");//临时保存目录
            string path = tempPath;//必须加这么一个临时变量,不然保存到调用InnerSvrCls.Instance.DataBaseRecover方法就会出现
                                   //数据库无法引用的问题,原因未知
            if (!Directory.Exists(path))//检查目录是否存在,不存在则建立
            {
                Directory.CreateDirectory(path);
            }
            string dbName = txtDBNameBackup.Text;
            string fileName = fileBackup.FileName;//数据库文件名
          
            
            try
            {
                // The client's file name is appended to the temp folder. The resulting path is
                // both what the restore reads and what is deleted afterwards.
                path += fileName;
                fileBackup.SaveAs(path);//保存操作
            }
            catch
            {
                lblRestoreMsg.ForeColor = System.Drawing.Color.Red;
                lblRestoreMsg.Text = "文件上传失败";
                return;
            }


            //开始还原数据库
            if (InnerSvrCls.Instance.DataBaseRecover(DatabaseType.MSSQL, dbName, path))
            {
                lblRestoreMsg.ForeColor = System.Drawing.Color.Green;
                lblRestoreMsg.Text = "还原数据成功";
                txtDBNameBackup.Text = string.Empty;

                ILog log = LogManager.GetLogger(typeof(MssqlBackup));//log4Net
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] --成功还原MSSQL数据库{1}",Session["UserName"].ToString(),dbName));
                log.Logger.Repository.Shutdown();
            }
            else 
            {
                lblRestoreMsg.ForeColor = System.Drawing.Color.Red;
                lblRestoreMsg.Text = "操作失败";

                ILog log = LogManager.GetLogger(typeof(MssqlBackup));//log4Net
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] --还原MSSQL数据库失败{1}",Session["UserName"].ToString(),dbName));
                log.Logger.Repository.Shutdown();
            }

            //删除临时文件
            try
            {
                // The temp file is deleted after both success and failure, and any error while
                // deleting is ignored so the message already shown stands.
                File.Delete(path);
            }
            catch 
            { }
            
        }
    }
}
