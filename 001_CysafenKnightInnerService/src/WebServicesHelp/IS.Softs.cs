/*
 * Installs, removes and detects web servers and their add-on software, keeping one Soft element
 * per install under the Softs section of KnightConfig. A record is matched by the pair of Type,
 * taken from SoftSvrTypes by the WebSvrType value, and Name, so InstalledSoft is the lookup shared
 * by detection, install and uninstall. Install and uninstall reload the config for each name and
 * save after each one, so work recorded for earlier names stays saved if a later name throws.
 * IsUsedPort checks a port by trying to listen on it.
 */
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using Cysafen.Knight.Core;
using Cysafen.Knight.Core.KnightConfig;
using Cysafen.Knight.Core.ResourcesCenter;
using Microsoft.Win32;

namespace Cysafen.Knight.WebServicesHelp
{
    public partial class IS
    {
        /// <summary>
        /// KnightConfig 中已安装软件记录的 Type, 按 WebSvrType 的值
        /// </summary>
        private static readonly string[] SoftSvrTypes = { "IIS", "Apache", "Nginx" };

        /// <summary>
        /// IIS: 注册表 InetStp 存在; Apache/Nginx: 面板装过它 (KnightConfig 的 Softs) 且它的服务存在
        /// </summary>
        public bool WebSvrExist(WebSvrType type)
        {
            // IIS has no Soft record; the presence of the InetStp registry key is the whole test.
            if (type == WebSvrType.IIS)
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp"))
                {
                    return key != null;
                }
            }
            // Apache or Nginx needs a record named after its lowercased type, such as Type
            // "Apache" with Name "apache", and the service stored in that record must answer sc
            // query.
            XmlElement soft = InstalledSoft(KnightConfig.Load(), type, SoftSvrTypes[(int)type].ToLower());
            return soft != null && ScQuery(soft.GetAttribute("Service"), "SERVICE_NAME");
        }

        /// <summary>
        /// 端口被占用: 在它上面开不了监听 (Mono 的 GetActiveTcpListeners 把 TIME_WAIT 等连接的端口也算作监听)
        /// </summary>
        public bool IsUsedPort(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Any, port);
            try
            {
                // Stopping right after starting frees the port again. A SocketException of any
                // cause counts as the port being in use.
                listener.Start();
                listener.Stop();
                return false;
            }
            catch (SocketException)
            {
                return true;
            }
        }

        /// <summary>
        /// 从资源中心下载每个软件, 安装到 path 下以软件ID命名的文件夹 (web 服务器用 port), 记录到 KnightConfig 的 Softs
        /// </summary>
        public void SoftsInstall(WebSvrType type, ArrayList names, string path, int port, object state)
        {
            Downloads down = new Downloads();
            foreach (string name in names)
            {
                // Empty entries are skipped. Each other name is also its folder name, so path X
                // and name php give X\php.
                if (name == "")
                {
                    continue;
                }
                string dir = Path.Combine(path, name);
                // Downloads and then installs; the element that Install returns supplies the
                // Version and Service copied into the record.
                XmlElement soft = down.Install(name, down.Download(name), dir, port);
                XmlDocument doc = KnightConfig.Load();
                XmlElement old = InstalledSoft(doc, type, name);
                // An earlier record with the same Type and Name is removed first, so reinstalling
                // leaves a single record.
                if (old != null)
                {
                    old.ParentNode.RemoveChild(old);
                }
                XmlElement rec = doc.CreateElement("Soft");
                rec.SetAttribute("Name", name);
                rec.SetAttribute("Type", SoftSvrTypes[(int)type]);
                rec.SetAttribute("Path", dir);
                // Every name in one call is recorded with the same port.
                rec.SetAttribute("Port", port.ToString());
                rec.SetAttribute("Version", soft.GetAttribute("Version"));
                rec.SetAttribute("Service", soft.GetAttribute("Service"));
                KnightConfig.Section(doc, "Softs").AppendChild(rec);
                // Saved once for each name.
                KnightConfig.Save(doc);
            }
        }

        /// <summary>
        /// 卸载 type 下装的这些软件 (withServer: 连同 web 服务器), 删除记录
        /// </summary>
        public void SoftsUnInstall(WebSvrType type, ArrayList names, bool withServer)
        {
            // For a non-IIS server with withServer set, the lowercased type name is appended to
            // the caller's own list, so the list grows by one and the server itself is uninstalled
            // last.
            if (withServer && type != WebSvrType.IIS)
            {
                names.Add(SoftSvrTypes[(int)type].ToLower());
            }
            Downloads down = new Downloads();
            foreach (string name in names)
            {
                XmlDocument doc = KnightConfig.Load();
                XmlElement rec = InstalledSoft(doc, type, name);
                // Names with no record are skipped without calling UnInstall.
                if (rec == null)
                {
                    continue;
                }
                // UnInstall gets the recorded Path rather than one from the caller, and the record
                // is removed only after UnInstall returns.
                down.UnInstall(name, rec.GetAttribute("Path"));
                rec.ParentNode.RemoveChild(rec);
                KnightConfig.Save(doc);
            }
        }

        /// <summary>
        /// KnightConfig 中 type 下已安装的软件 name: &lt;Soft Name Type Path Port Version Service /&gt;, 没有则 null
        /// </summary>
        private static XmlElement InstalledSoft(XmlDocument doc, WebSvrType type, string name)
        {
            // The first Soft element whose Type and Name both match is returned.
            foreach (XmlElement soft in KnightConfig.Section(doc, "Softs").SelectNodes("Soft"))
            {
                if (soft.GetAttribute("Type") == SoftSvrTypes[(int)type] && soft.GetAttribute("Name") == name)
                {
                    return soft;
                }
            }
            return null;
        }
    }
}
