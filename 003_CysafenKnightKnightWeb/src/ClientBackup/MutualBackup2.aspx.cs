/*
 * Receives files posted by another machine, stores them under the site's /Backup/ folder and
 * records each one as a backup log entry. Page_Load first passes the decoded ty query value to the
 * login check. Only when that check returns true does it fill one shared MutualBackupInfo with the
 * caller's address as side A, the server's local address as side B and the current time. It then
 * loops over the uploaded files. For each file the log row is inserted before the save, and the
 * state stored against info.Id is then set to 2 after a successful save or 1 if saving throws.
 */
using System;
using System.Web;
using System.Web.UI;
using System.IO;
using Cysafen.Knight.WebServicesHelp;
using Cysafen.Knight.Core.KnightConfig;

namespace Cysafen.Knight.KnightWeb.ClientBackup
{
    public class MutualBackup2 : System.Web.UI.Page
    {
        /// <summary>
        /// One info object is reused for every file in the request, and only Name changes per file,
        /// so the fields set before the loop carry into each log row.
        /// </summary>
        MutualBackupInfo info = new MutualBackupInfo();
        DB dbmanage = new DB();
        protected void Page_Load(object sender, EventArgs e)
        {
            //授权验证
            string ty = Server.UrlDecode(Request.QueryString["ty"]);
            string currentIP = Request.ServerVariables["REMOTE_ADDR"];
            if (new Common.UserLogin().Login(ty))
            {
                info.BackupAIP = currentIP;
                info.BackupBIP = Request.ServerVariables["Local_Addr"];
                info.BackupTime = System.DateTime.Now.ToString();
                info.ExecTime = System.DateTime.Now.ToString();
                info.State = 1;
                if (Request.Files.Count > 0)
                {
                    foreach (string s in Request.Files.AllKeys)
                    {
                        HttpPostedFile file = Request.Files[s];

                        string path = "/Backup/";

                        //创建文件夹
                        DirectoryInfo di = new DirectoryInfo(Server.MapPath(path));
                        if (di.Exists == false)
                        {
                            di.Create();
                        }
                        //创建数据库备份日志

                        string name = Path.GetFileName(file.FileName) + "." + System.DateTime.Now.ToString("yyyy年MM月dd HH时mm分ss秒");
                        info.Name = name;
                        dbmanage.InsterBackManger(info);
                        try
                        {
                            //保存文件
                            file.SaveAs(Server.MapPath(path + name));
                            dbmanage.UpdateUploadTime(info.Id, System.DateTime.Now.ToString());
                            //修改数据库备份日志
                            dbmanage.UpdateState(info.Id, 2);
                        }
                        catch
                        {
                            //修改数据库备份日志
                            dbmanage.UpdateState(info.Id, 1);
                        }

                    }
                }
            }
            
        }
    }
}
