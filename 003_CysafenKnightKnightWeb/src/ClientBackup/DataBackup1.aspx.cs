/*
 * Answers a POST with an XML list of backup files that the caller may download, once the
 * credentials in the form field ty pass GetUser. The field is URL-decoded, Base64-decoded and read
 * as UTF-8, passed to Decipher.RsaDecrypt, and split at the first colon into user name and
 * password. On success the reply holds Status true and a Downloads element with one Items entry
 * per backup record that is listed. On failure it holds Status false and a Desc message.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Cysafen.Knight.Core.KnightConfig;
using System.Xml;
using Cysafen.Knight.WebServicesHelp;
using System.IO;
using Cysafen.Knight.KnightWeb.Common;
using System.Text;

namespace Cysafen.Knight.KnightWeb.ClientBackup
{
    public partial class DataBackup1 : System.Web.UI.Page
    {
        //网站配置信息
        public KnightConfig config = new KnightConfig();

        /// <summary>
        /// GetUser is the only caller here; it returns whatever this object's AdminLogin reports.
        /// </summary>
        public IS inner = new IS();
        protected void Page_Load(object sender, EventArgs e)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // The document starts as an empty BackupList root. Status is created now but appended
            // only once the login outcome is known, so in both replies it is the root's first
            // child.
            xmlDoc.InnerXml = "<BackupList></BackupList>";
            XmlNode xnBackupList = xmlDoc.SelectSingleNode("/BackupList");//根节点
            XmlElement xnStatus = xmlDoc.CreateElement("Status");//状态 

            Response.Charset = "utf-8";
            Response.ContentType = "text/xml";

            // A missing or empty ty field fails login without any decoding.
            string param = Request.Form["ty"];
            bool isLogin = true;
            string userName = null;
            string userPwd = null;

            if (string.IsNullOrEmpty(param))
            {
                isLogin = false;
            }
            else
            {

                // Decoding runs in this order: URL-decode so that escaped Base64 characters are
                // restored, then Base64 to bytes, then UTF-8 text for the decrypt call. Malformed
                // Base64 throws FormatException, and nothing here catches it.
                byte[] encPwd = Convert.FromBase64String(Server.UrlDecode(param));
                string pwd = Decipher.RsaDecrypt(Encoding.UTF8.GetString(encPwd));
                // Split at the first colon only, so a password may contain ':'.
                string[] userArr = pwd.Split(new char[] { ':' }, 2);
                // Split never returns null, so this test fails only when the text has no colon;
                // admin:p:q gives user admin and password p:q.
                if (userArr == null || userArr.Length < 2)
                {
                    isLogin = false;
                }
                else
                {
                    userName = userArr[0];
                    userPwd = userArr[1];
                    // GetUser also rejects an empty part, so :secret fails here.
                    if (GetUser(userName, userPwd))
                    {
                        isLogin = true;
                    }
                    else
                    {
                        isLogin = false;
                    }
                }
            }
            if (isLogin)
            {
                xnStatus.InnerText = "true";
                xnBackupList.AppendChild(xnStatus);
                //取得要下载的备份文件列表
                IList<TimingBackupInfo> timingbackup = new DB().GetLocalBackupList();
                // A null list still yields an empty Downloads element, so the reply has the same
                // shape as when no file qualifies.
                if (timingbackup == null)
                {
                    XmlElement xnDownloads = xmlDoc.CreateElement("Downloads");
                    xnBackupList.AppendChild(xnDownloads);
                    Response.Write(xmlDoc.InnerXml.Replace("\n", null).Replace("\r", null));
                    return;
                }
                XmlElement xnDownloadsList = xmlDoc.CreateElement("Downloads");
                xnBackupList.AppendChild(xnDownloadsList);
                foreach (TimingBackupInfo item in timingbackup)
                {
                    // A record is skipped without notice when its path is empty or no file exists
                    // at that path on the server's disk.
                    if (!string.IsNullOrEmpty(item.Command) && File.Exists(item.Command))
                    {
                        // The suffix test is case-sensitive, so a path ending in .BAK is not
                        // listed.
                        if (item.Command.EndsWith(".bak") || item.Command.EndsWith(".mdf") || item.Command.EndsWith(".sql") || item.Command.EndsWith(".zip"))
                        {
                            XmlElement xnItems = xmlDoc.CreateElement("Items");
                            xnDownloadsList.AppendChild(xnItems);
                            XmlElement xnBackupID = xmlDoc.CreateElement("BackupID");
                            xnBackupID.InnerText = item.Id.ToString();
                            xnItems.AppendChild(xnBackupID);
                            XmlElement xnFileName = xmlDoc.CreateElement("FileName");
                            xnFileName.InnerText = Path.GetFileName(item.Command);
                            xnItems.AppendChild(xnFileName);
                            XmlElement xnFileUrl = xmlDoc.CreateElement("FileUrl");
                            string ip = Request.ServerVariables.Get("Local_Addr");
                            string port = Request.ServerVariables["SERVER_PORT"];
                            xnFileUrl.InnerText = "http://" + ip + ":" + port + "/ClientBackup/DataBackup2.aspx?ID=" + item.Id;
                            xnItems.AppendChild(xnFileUrl);
                            XmlElement xnBackupType = xmlDoc.CreateElement("BackupType");
                            xnBackupType.InnerText = item.BackUpType.ToString();
                            xnItems.AppendChild(xnBackupType);
                        }
                    }
                }
            }
            else
            {

                xnStatus.InnerText = "false";
                xnBackupList.AppendChild(xnStatus);          
                XmlElement xnDesc = xmlDoc.CreateElement("Desc");
                xnDesc.InnerText = "Login is error ."; 
                xnBackupList.AppendChild(xnDesc);
            }
            // CR and LF are removed from the whole serialized text, including any that appear
            // inside element values.
            Response.Write(xmlDoc.InnerXml.Replace("\n", null).Replace("\r", null));
        }


        /// <summary>
        /// 取得用户信息
        /// </summary>
        /// <param name="Username">客户传过来的用户名</param>
        /// <param name="UserPwd">客户传过来的密码（加密后）</param>
        /// <returns>True:验证通过; False:验证不通过;</returns>
        public  bool GetUser(string Username, string UserPwd)
        {
            // An empty name or password returns false without calling inner.
            if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(UserPwd))
            {
                return inner.AdminLogin(Username,UserPwd);
            }
            return false;
        }
    }
}
