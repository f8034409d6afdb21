/*
 * Receives a file posted in the "Filedata" field and saves it under its own name in ~/temp/,
 * creating the folder if it is missing. It then logs the upload with the session user name;
 * MysqlCreate's attach action later reads that folder.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.IO;
using log4net;
using log4net.Config;

namespace Cysafen.Knight.KnightWeb.DatabaseManager
{
    public partial class Upload : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string dbname = Request["dbname"];
                string opr = Request["opr"];
                HttpPostedFile oFile = Request.Files["Filedata"];
                string tempFolder = Server.MapPath("~/temp/");
                if (!Directory.Exists(tempFolder))
                {
                    Directory.CreateDirectory(tempFolder);
                }
                // Path.GetFileName keeps only the last segment of the client's file name. A file
                // with the same name already in the folder is replaced.
                string filePathName = tempFolder + Path.GetFileName(oFile.FileName);
                oFile.SaveAs(filePathName);

                ILog log = LogManager.GetLogger(typeof(Upload));
                XmlConfigurator.Configure();
                log.Info(string.Format("[{0}] --上传文件{1}", Session["UserName"].ToString(),filePathName));
                log.Logger.Repository.Shutdown();
            }
            catch
            {
                // Any failure, including a request with no Filedata part or no session user,
                // answers with status 500 and a short text body.
                Response.StatusCode = 500;
                Response.Write("An error occured");
                Response.End();
            }
        }
    }
}
