/*
 * Answers a client's credential check with a small XML document. The "ty" form field is
 * URL-decoded, Base64-decoded, RSA-decrypted and split at the first colon into user name and
 * password for the admin login service. The reply is a MutualBackup root holding a Status of
 * "true", or "false" plus a Desc element.
 */
using Cysafen.Knight.Core.KnightConfig;
using Cysafen.Knight.InnerService;
using Cysafen.Knight.WebServicesHelp;
using System;
using System.Web.UI;
using System.Xml;

namespace Cysafen.Knight.KnightWeb.ClientBackup
{
    public partial class MutualBackup1 : System.Web.UI.Page
    {
        IS inner = new IS();
        MutualBackupInfo mutual = new MutualBackupInfo();
        protected void Page_Load(object sender, EventArgs e) {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.InnerXml = "<MutualBackup></MutualBackup>";
            XmlNode rootNode = xmlDoc.SelectSingleNode("MutualBackup");

            XmlElement element_Status = xmlDoc.CreateElement("Status");

            Response.Charset = "utf-8";

            Response.ContentType = "text/xml";

            string uid = Request.Form["ty"];
            // IsLogin starts true, but every path below assigns it before it is read.
            bool IsLogin = true;
            string username = null;
            string userpwd = null;

            if (string.IsNullOrEmpty(uid))
            {
                IsLogin = false;
            }
            else
            {
                string ts = Common.Decipher.RsaDecrypt(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(Server.UrlDecode(uid))));
                // Only the first colon splits, so "admin:a:b" gives password "a:b"; empty parts
                // are passed on to AdminLogin unchanged.
                string[] vs = ts.Split(new char[] { ':' }, 2);

                if (vs == null || vs.Length < 2)
                {
                    IsLogin = false;
                }
                else
                {
                    username = vs[0];
                    userpwd = vs[1];

                    if (inner.AdminLogin(username, userpwd))
                    {
                        IsLogin = true;
                    }
                    else
                    {
                        IsLogin = false;
                    }
                }
            }

            if (IsLogin)
            {
                element_Status.InnerText = "true";
                rootNode.AppendChild(element_Status);


            }
            else
            {
                element_Status.InnerText = "false";
                rootNode.AppendChild(element_Status);

                // Desc is added only on failure, after Status, so a client can read Status first.
                XmlElement element_Desc = xmlDoc.CreateElement("Desc");
                element_Desc.InnerText = "Login is error .";
                rootNode.AppendChild(element_Desc);
            }
            // Line breaks are removed so the XML is written out on one line.
            string rt = xmlDoc.InnerXml.Replace("\n", null).Replace("\r", null);
            Response.Write(rt);
        }

    }
}
