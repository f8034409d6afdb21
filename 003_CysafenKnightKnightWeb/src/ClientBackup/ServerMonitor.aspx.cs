/*
 * Reports live socket connections for chosen ports as XML, after checking credentials twice. The
 * "ty" field is URL-decoded, Base64-decoded and RSA-decrypted into "user:password:ports". GetUser
 * checks the first two parts against the admin login service, and UserLogin.Login then checks the
 * raw "ty" value. On success, each number in the space-separated port list gets a SocketInfo
 * element holding one MonitorList entry per connection from SocketMonitor, with A-side and B-side
 * addresses and ports. Any failure yields Status "false" and a Desc of "Error".
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Cysafen.Knight.Entity;
using Cysafen.Knight.WebServicesHelp;
using Cysafen.Knight.KnightWeb.Common;
using Cysafen.Knight.InnerService;
using Cysafen.Knight.WebServicesHelp;

namespace Cysafen.Knight.KnightWeb.ClientBackup
{
    public partial class ServerMonitor : System.Web.UI.Page
    {
        IS inner = new IS();
        protected void Page_Load(object sender, EventArgs e) {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.InnerXml = "<ServerMonitor></ServerMonitor>";
            XmlNode rootNode = xmlDoc.SelectSingleNode("ServerMonitor");

            XmlElement element_Status = xmlDoc.CreateElement("Status");

            Response.Charset = "utf-8";
            Response.ContentType = "text/xml";

            string uid = Request.Form["ty"];
            bool IsLogin = true;
            string username = null;
            string userpwd = null;
            string monitorPorts = null;
            if (string.IsNullOrEmpty(uid)) {
                IsLogin = false;
            }
            else {
                string ts = Decipher.RsaDecrypt(Encoding.UTF8.GetString(Convert.FromBase64String(Server.UrlDecode(uid))));
                // Splitting at every colon lets a third part carry the ports, e.g.
                // "admin:secret:80 443". Text after a fourth colon is dropped, and a colon inside
                // the password would shift the fields.
                string[] vs = ts.Split(':');
                if (vs == null || vs.Length < 2) {
                    IsLogin = false;
                }
                else {
                    username = vs[0];
                    userpwd = vs[1];
                    // Ports are optional; with only two parts monitorPorts stays null and an empty
                    // SocketList is returned.
                    monitorPorts = vs.Length > 2 ? vs[2] : null;
                    if (GetUser(username, userpwd)) {
                        IsLogin = true;
                    } else {
                        IsLogin = false;
                    }
                    if (IsLogin) {
                        UserLogin user = new UserLogin();
                        // This second check receives the still-encoded uid, not the decrypted
                        // parts.
                        if (user.Login(uid)) {
                            element_Status.InnerText = "true";
                            rootNode.AppendChild(element_Status);
                            if (!string.IsNullOrEmpty(monitorPorts)) {
                                monitorPorts = monitorPorts.Trim();
                                // Splitting on spaces with empty entries removed lets "80  443 "
                                // yield two entries.
                                string[] ports=monitorPorts.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                XmlElement element_ArrayList = xmlDoc.CreateElement("SocketList");
                                rootNode.AppendChild(element_ArrayList);
                                for (int i = 0; i < ports.Length; i++) {
                                    int port;
                                    // Entries that are not integers are skipped, so "80 abc 443"
                                    // yields two SocketInfo elements.
                                    if (!int.TryParse(ports[i], out port)) {
                                        continue;
                                    }
                                    // The SocketInfo element is added before the lookup, so a port
                                    // with no data still appears as an empty element.
                                    XmlElement element_SocketInfo = xmlDoc.CreateElement("SocketInfo");
                                    element_ArrayList.AppendChild(element_SocketInfo);

                                    //获取数据
                                    SocketMonitor socket = new SocketMonitor();
                                    IList<SocketsMonitor> list = socket.GetMonitorInfo(port);
                                    // A null list adds nothing, while each connection in a
                                    // non-null list adds one MonitorList with four children.
                                    if (list != null) {
                                        foreach (SocketsMonitor oneModel in list) {
                                            // MonitorList
                                            XmlElement element_MonitorList = xmlDoc.CreateElement("MonitorList");
                                            element_SocketInfo.AppendChild(element_MonitorList);

                                            //AIP
                                            XmlElement element_AIP = xmlDoc.CreateElement("AIP");
                                            element_AIP.InnerText = oneModel._AIP;
                                            element_MonitorList.AppendChild(element_AIP);

                                            //APort
                                            XmlElement element_APort = xmlDoc.CreateElement("APort");
                                            element_APort.InnerText = oneModel._APort.ToString();
                                            element_MonitorList.AppendChild(element_APort);

                                            //BIP
                                            XmlElement element_BIP = xmlDoc.CreateElement("BIP");
                                            element_BIP.InnerText = oneModel._BIP;
                                            element_MonitorList.AppendChild(element_BIP);

                                            //BPort
                                            XmlElement element_BPort = xmlDoc.CreateElement("BPort");
                                            element_BPort.InnerText = oneModel._BPort.ToString();
                                            element_MonitorList.AppendChild(element_BPort);

                                        }
                                    }

                                }

                            }
                            else {
                                XmlElement element_ArrayList = xmlDoc.CreateElement("SocketList");
                                rootNode.AppendChild(element_ArrayList);
                            }
                        }
                        else {
                            // When the second check fails IsLogin stays true, so the block below
                            // does not add a second Status.
                            element_Status.InnerText = "false";
                            rootNode.AppendChild(element_Status);

                            XmlElement element_Desc = xmlDoc.CreateElement("Desc");
                            element_Desc.InnerText = "Error";
                            rootNode.AppendChild(element_Desc);
                        }
                    }

                }
            }
            // Covers failures before the second check: a missing or malformed ty, or rejected
            // credentials.
            if (!IsLogin) {
                element_Status.InnerText = "false";
                rootNode.AppendChild(element_Status);

                XmlElement element_Desc = xmlDoc.CreateElement("Desc");
                element_Desc.InnerText = "Error";
                rootNode.AppendChild(element_Desc);
            }

            // Removing every space also strips spaces inside values, not only formatting.
            string rt = xmlDoc.InnerXml.Replace(" ", null).Replace("\n", null).Replace("\r", null);
            Response.Write(rt);
        }//load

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
