/*
 * Lists the websites hosted by IIS, Apache and Nginx on this server as XML, after checking admin
 * credentials. The "ty" field is URL-decoded, Base64-decoded, RSA-decrypted and split at the first
 * colon into user name and password, which GetUser checks. On success the reply holds Status
 * "true", then one SiteInfo element per site for each web server found. Each SiteInfo carries
 * name, status, domain, port, path and server type, each value RSA-encrypted, UTF-8 encoded and
 * Base64-encoded. A failed check gives Status "false" with a Desc.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Cysafen.Knight.WebServicesHelp;
using System.Xml;
using Cysafen.Knight.InnerService;
using Cysafen.Knight.WebServicesHelp;
using Cysafen.Knight.Core;
using Cysafen.Knight.KnightWeb.Common;
using System.Text;
using System.Collections;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.KnightWeb.ClientBackup
{
    public partial class SiteMonitor : System.Web.UI.Page
    {
        /// <summary>
        /// Service instance used for the credential check and for every server and site query.
        /// </summary>
        public IS inner = new IS();
        /// <summary>
        /// Overwritten with each site's details in turn, so it holds the last site read when the
        /// page finishes.
        /// </summary>
        public Cysafen.Knight.Entity.WebSiteInfo info = new Entity.WebSiteInfo();
        public bool IsNoIisServer = true;//无Iis
        public bool IsNoApacheServer = true;
        public bool IsNoNginxServer = true;
        WebSvrType _WebType;

        protected void Page_Load(object sender, EventArgs e) {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.InnerXml = "<SiteMonitoring></SiteMonitoring>";
            XmlNode rootNode = xmlDoc.SelectSingleNode("SiteMonitoring");

            XmlElement element_Status = xmlDoc.CreateElement("Status");

            Response.Charset = "utf-8";

            string uid = Request.Form["ty"];
            bool IsLogin = true;
            string username = null; ;
            string userpwd = null;
            if (string.IsNullOrEmpty(uid)) {
                IsLogin = false;
            }
            else {
                string ts = Decipher.RsaDecrypt(Encoding.UTF8.GetString(Convert.FromBase64String(Server.UrlDecode(uid))));
                // A limit of two parts keeps colons in the password: "admin:a:b" gives password
                // "a:b".
                string[] vs = ts.Split(new char[] { ':' }, 2);
                if (vs == null || vs.Length < 2) {
                    IsLogin = false;
                }
                else {
                    username = vs[0];
                    userpwd = vs[1];
                    if (GetUser(username, userpwd)) {
                        IsLogin = true;
                    } else {
                        IsLogin = false;
                    }
                }
            }

            if (IsLogin) {
                element_Status.InnerText = "true";
                // Status is appended first, so it precedes all SiteInfo elements in the document.
                rootNode.AppendChild(element_Status);
                // Each server type has its own try block with an empty catch, so an error while
                // reading IIS still lets the Apache and Nginx sections run. Elements added before
                // the error stay in the reply.
                try {
                    // IIS presence is tested with ExistIIS, while Apache and Nginx use WebSvrExist
                    // with a server type.
                    if (inner.ExistIIS()) {
                        ArrayList sites = inner.Sites(WebSvrType.IIS);
                        if (sites != null && sites.Count > 0) {
                            //loop
                            for (int i = 0; i < sites.Count; i++) {
                                XmlElement element_SiteInfo = xmlDoc.CreateElement("SiteInfo");
                                // SiteInfo is appended before its details are fetched. If the
                                // lookup throws, an empty SiteInfo remains and the rest of this
                                // server's sites are skipped.
                                rootNode.AppendChild(element_SiteInfo);

                                XmlElement element_Name = xmlDoc.CreateElement("SiteName");
                                // Each entry of the Sites list is turned into text and used as the
                                // key to fetch that site's details.
                                info = inner.SiteInfo(WebSvrType.IIS, sites[i].ToString());

                                // Every value is encoded in the reverse order of the request
                                // decoding: RSA-encrypted text, then UTF-8 bytes, then Base64. The
                                // client undoes it with Base64, UTF-8 and RSA decryption.
                                element_Name.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.Name)));
                                element_SiteInfo.AppendChild(element_Name);

                                XmlElement element_Status1 = xmlDoc.CreateElement("SiteStatus");
                                // SiteStatus and Port are converted to text before encryption, so
                                // the client receives their string form.
                                element_Status1.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.SiteStatus.ToString())));
                                element_SiteInfo.AppendChild(element_Status1);

                                XmlElement element_Domain = xmlDoc.CreateElement("SiteDomain");
                                element_Domain.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.Domain)));
                                element_SiteInfo.AppendChild(element_Domain);

                                XmlElement element_Port = xmlDoc.CreateElement("SitePort");
                                element_Port.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.Port.ToString())));
                                element_SiteInfo.AppendChild(element_Port);

                                XmlElement element_Path = xmlDoc.CreateElement("SitePath");
                                element_Path.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.SiteDir)));
                                element_SiteInfo.AppendChild(element_Path);

                                XmlElement element_Server = xmlDoc.CreateElement("SiteServer");
                                // The server type is a fixed label rather than a service value; it
                                // tells the client which server each site belongs to.
                                element_Server.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt("IIS")));
                                element_SiteInfo.AppendChild(element_Server);


                            }
                        }
                        else {

                            // A server that exists but reports no sites still leaves one empty
                            // SiteInfo element, while a missing server adds nothing.
                            XmlElement element_NoneSite = xmlDoc.CreateElement("SiteInfo");
                            rootNode.AppendChild(element_NoneSite);

                        }
                    }
                } catch {
                }

                try {
                    // Same steps as the IIS block, with the Apache type and label; these sites
                    // follow the IIS ones in the document.
                    if (inner.WebSvrExist(WebSvrType.Apache)) {
                        ArrayList sites = inner.Sites(WebSvrType.Apache);
                        if (sites != null && sites.Count > 0) {
                            //loop
                            for (int i = 0; i < sites.Count; i++) {
                                XmlElement element_SiteInfo = xmlDoc.CreateElement("SiteInfo");
                                rootNode.AppendChild(element_SiteInfo);

                                XmlElement element_Name = xmlDoc.CreateElement("SiteName");
                                // Details are looked up with the Apache type, so a site name known
                                // to both IIS and Apache is fetched separately for each.
                                info = inner.SiteInfo(WebSvrType.Apache, sites[i].ToString());

                                element_Name.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.Name)));
                                element_SiteInfo.AppendChild(element_Name);

                                XmlElement element_Status1 = xmlDoc.CreateElement("SiteStatus");
                                element_Status1.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.SiteStatus.ToString())));
                                element_SiteInfo.AppendChild(element_Status1);

                                XmlElement element_Domain = xmlDoc.CreateElement("SiteDomain");
                                element_Domain.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.Domain)));
                                element_SiteInfo.AppendChild(element_Domain);

                                XmlElement element_Port = xmlDoc.CreateElement("SitePort");
                                element_Port.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.Port.ToString())));
                                element_SiteInfo.AppendChild(element_Port);

                                XmlElement element_Path = xmlDoc.CreateElement("SitePath");
                                element_Path.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.SiteDir)));
                                element_SiteInfo.AppendChild(element_Path);

                                XmlElement element_Server = xmlDoc.CreateElement("SiteServer");
                                element_Server.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt("Apache")));
                                element_SiteInfo.AppendChild(element_Server);


                            }
                        }
                        else {

                            // This empty SiteInfo marks an Apache server that reports no sites.
                            XmlElement element_NoneSite = xmlDoc.CreateElement("SiteInfo");
                            rootNode.AppendChild(element_NoneSite);

                        }
                    }
                } catch {
                }

                try {

                    // Same steps again for Nginx; its sites come after the IIS and Apache ones.
                    if (inner.WebSvrExist(WebSvrType.Nginx)) {
                        ArrayList sites = inner.Sites(WebSvrType.Nginx);
                        if (sites != null && sites.Count > 0) {
                            //loop
                            for (int i = 0; i < sites.Count; i++) {
                                XmlElement element_SiteInfo = xmlDoc.CreateElement("SiteInfo");
                                rootNode.AppendChild(element_SiteInfo);

                                XmlElement element_Name = xmlDoc.CreateElement("SiteName");
                                info = inner.SiteInfo(WebSvrType.Nginx, sites[i].ToString());

                                element_Name.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.Name)));
                                element_SiteInfo.AppendChild(element_Name);

                                XmlElement element_Status1 = xmlDoc.CreateElement("SiteStatus");
                                element_Status1.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.SiteStatus.ToString())));
                                element_SiteInfo.AppendChild(element_Status1);

                                XmlElement element_Domain = xmlDoc.CreateElement("SiteDomain");
                                element_Domain.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.Domain)));
                                element_SiteInfo.AppendChild(element_Domain);

                                XmlElement element_Port = xmlDoc.CreateElement("SitePort");
                                element_Port.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.Port.ToString())));
                                element_SiteInfo.AppendChild(element_Port);

                                XmlElement element_Path = xmlDoc.CreateElement("SitePath");
                                element_Path.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt(info.SiteDir)));
                                element_SiteInfo.AppendChild(element_Path);

                                XmlElement element_Server = xmlDoc.CreateElement("SiteServer");
                                element_Server.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(Encrypt.RsaEncrypt("Nginx")));
                                element_SiteInfo.AppendChild(element_Server);


                            }
                        }
                        else {

                            XmlElement element_NoneSite = xmlDoc.CreateElement("SiteInfo");
                            // This empty SiteInfo marks an Nginx server that reports no sites.
                            rootNode.AppendChild(element_NoneSite);

                        }
                    }
                } catch { }

            }
            else {
                // Reached when ty is missing, has no colon, or GetUser returns false.
                element_Status.InnerText = "false";
                rootNode.AppendChild(element_Status);

                XmlElement element_Desc = xmlDoc.CreateElement("Desc");
                element_Desc.InnerText = "Login is error .";
                rootNode.AppendChild(element_Desc);
            }

            // Only line breaks are removed; the Base64 values produced above contain no line
            // breaks or spaces of their own.
            string rt = xmlDoc.InnerXml.Replace("\n", null).Replace("\r", null);
            Response.Write(rt);

        }//load

        /// <summary>
        /// Gets or sets _WebType; Page_Load never reads it.
        /// </summary>
        public WebSvrType WebType {
            get { return _WebType; }
            set { _WebType = value; }
        }

        /// <summary>
        /// An empty user name or password returns false without calling the login service.
        /// </summary>
        public bool GetUser(string Username, string UserPwd) {
            if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(UserPwd)) {
                return inner.AdminLogin(Username, UserPwd);
            }

            return false;
        }

    }
}
