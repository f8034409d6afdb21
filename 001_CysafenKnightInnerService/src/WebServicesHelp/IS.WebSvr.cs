/*
 * Reads and changes web server settings and sites for IIS, Apache and Nginx, and reports on PHP,
 * phpMyAdmin, Zend and the Serv-U FTP service. IIS work goes through applicationHost.config, which
 * is found from the registry InstallPath and loaded fresh by IisDoc on every call; edits are
 * written back by an explicit Save, with no service restart. Apache and Nginx work goes through
 * text configs under the install path that Soft reports. Directive reads the first matching
 * directive and EditConf rewrites it, and sites live one per file in conf\vhost. Every such edit
 * ends in Apply, which restarts the service only if it is running. Child creates missing XML
 * elements as it walks, so even read paths can add nodes to the in-memory document, and only the
 * writing methods save it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using Cysafen.Knight.Core;
using Cysafen.Knight.Core.Ftp;
using Cysafen.Knight.Core.KnightConfig;
using Cysafen.Knight.Core.ResourcesCenter;
using Cysafen.Knight.Entity;
using Microsoft.Win32;

namespace Cysafen.Knight.WebServicesHelp
{
    /// <summary>
    /// Web 服务器与站点. IIS: 注册表 InetStp, 服务 W3SVC, InstallPath\config\applicationHost.config;
    /// Apache / Nginx: 面板装的服务器 (KnightConfig 的 Softs) 的 conf/httpd.conf / conf/nginx.conf, 每个站点一个 conf/vhost/站点名.conf.
    /// PHP, phpMyAdmin, Zend: 装在该服务器下的软件. FTP: Serv-U
    /// </summary>
    public partial class IS
    {
        /// <summary>
        /// Read for two things: the IIS version numbers, and InstallPath, from which IisConfig
        /// builds the applicationHost.config path.
        /// </summary>
        private const string InetStpKey = @"SOFTWARE\Microsoft\InetStp";
        private const string DefaultPool = "DefaultAppPool";
        /// <summary>
        /// Doubled braces become literal braces under string.Format. SiteEdt fills {0} with the
        /// port, {1} with the trimmed domain list as server_name, {2} with the root, {3} with the
        /// index list and {4} with the access log path.
        /// </summary>
        private const string NginxSite = "server {{\n    listen {0};\n    server_name {1};\n    root {2};\n    index {3};\n    access_log {4};\n}}\n";
        /// <summary>
        /// SiteEdt fills {0} with a Listen line or nothing, {1} with the port, {2} with the first
        /// domain as ServerName, {3} with a ServerAlias line or nothing, {4} with DocumentRoot, {5}
        /// with the index list and {6} with the log path. The escaped quotes write a quoted log
        /// format whose request field keeps its own escaped quotes.
        /// </summary>
        private const string ApacheSite = "{0}<VirtualHost *:{1}>\n    ServerName {2}\n{3}    DocumentRoot \"{4}\"\n    DirectoryIndex {5}\n" +
            "    CustomLog \"{6}\" \"%h %l %u %t \\\"%r\\\" %>s %b\"\n</VirtualHost>\n";

        public bool ExistIIS()
        {
            return WebSvrExist(WebSvrType.IIS);
        }

        /// <summary>
        /// IIS joins the registry MajorVersion and MinorVersion, so 10 and 0 give "10.0". Apache
        /// and Nginx take the Version attribute of the server's own Soft entry.
        /// </summary>
        public string WebSvrVer(WebSvrType type)
        {
            if (type == WebSvrType.IIS)
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(InetStpKey))
                {
                    return key.GetValue("MajorVersion") + "." + key.GetValue("MinorVersion");
                }
            }
            return Soft(type, ServerName(type)).GetAttribute("Version");
        }

        /// <summary>
        /// IIS: 第一个站点的第一个绑定的端口; Apache / Nginx: 主配置文件的 Listen / listen
        /// </summary>
        public int WebSvrPort(WebSvrType type)
        {
            if (type == WebSvrType.IIS)
            {
                // bindingInformation has the form ip:port:host, so the second field is the port:
                // "*:80:" gives 80. Only the first binding in document order counts, whichever
                // site holds it.
                return int.Parse(((XmlElement)IisDoc().SelectSingleNode("//site/bindings/binding")).GetAttribute("bindingInformation").Split(':')[1]);
            }
            // Directive stops at a semicolon, so Nginx "listen 80;" yields "80". The match is
            // case-insensitive, so Apache's "Listen 80" is found by the same key.
            return int.Parse(Directive(File.ReadAllText(ConfPath(type)), "listen"));
        }

        public bool WebSvrPortEdt(WebSvrType type, int port)
        {
            if (type == WebSvrType.IIS)
            {
                XmlDocument doc = IisDoc();
                XmlElement binding = (XmlElement)doc.SelectSingleNode("//site/bindings/binding");
                // Only the port field is swapped, keeping address and host: "*:80:a.com" with 8080
                // becomes "*:8080:a.com".
                string[] info = binding.GetAttribute("bindingInformation").Split(':');
                info[1] = port.ToString();
                binding.SetAttribute("bindingInformation", string.Join(":", info));
                // IIS changes are only saved to applicationHost.config; no restart is made.
                doc.Save(IisConfig);
                return true;
            }
            // Rewrites the first listen or Listen line in the main config; Apply then restarts the
            // server if it is running.
            EditConf(ConfPath(type), "listen", port.ToString());
            return Apply(type);
        }

        public bool WebSvrStatus(WebSvrType type)
        {
            return ScQuery(Service(type), "RUNNING");
        }

        public bool WebSvrStart(WebSvrType type)
        {
            string output;
            // A zero exit code from the sc call counts as success; its text output is discarded.
            return Downloads.Sc("start", Service(type), out output) == 0;
        }

        public bool WebSvrStop(WebSvrType type)
        {
            string output;
            return Downloads.Sc("stop", Service(type), out output) == 0;
        }

        public bool WebSvrRestart(WebSvrType type)
        {
            // The stop result is ignored, so restarting a stopped server succeeds whenever start
            // does.
            WebSvrStop(type);
            return WebSvrStart(type);
        }

        /// <summary>
        /// 服务器的默认文档, 空格分隔
        /// </summary>
        public string DefDocument(WebSvrType type)
        {
            if (type == WebSvrType.IIS)
            {
                // With a null site this reads the server-level list under the root element. Any
                // missing path is created by Child in memory only, since this document is never
                // saved.
                return IisDocs(IisFiles(IisDoc(), null, false));
            }
            return Directive(File.ReadAllText(ConfPath(type)), DocKey(type));
        }

        public bool DefDocumentEdt(WebSvrType type, string docs)
        {
            // Collapses runs of spaces and trims, so " index.html   index.php " becomes
            // "index.html index.php" before it is written.
            docs = string.Join(" ", docs.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            if (type == WebSvrType.IIS)
            {
                XmlDocument doc = IisDoc();
                // This is the server-level list, so SetIisDocs writes no clear element and
                // replaces all its children.
                SetIisDocs(IisFiles(doc, null, true), docs);
                doc.Save(IisConfig);
                return true;
            }
            // Replaces the value of the first DirectoryIndex (Apache) or index (Nginx) directive.
            EditConf(ConfPath(type), DocKey(type), docs);
            return Apply(type);
        }

        /// <summary>
        /// 已安装的 ASP.NET 版本, 如 "v2.0.50727": 注册表 NET Framework Setup\NDP 下装了的 vX.Y.Z (v4 即 CLR v4.0.30319)
        /// </summary>
        public string[] DotNetVer()
        {
            List<string> vers = new List<string>();
            using (RegistryKey ndp = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP"))
            {
                // A missing NDP key yields an empty array instead of a loop over subkeys.
                foreach (string name in ndp == null ? new string[0] : ndp.GetSubKeyNames())
                {
                    // v4 keeps its Install flag under v4\Full, so that subkey is opened instead of
                    // v4 itself.
                    using (RegistryKey key = ndp.OpenSubKey(name == "v4" ? @"v4\Full" : name))
                    {
                        // Only v4 and three-part names such as v2.0.50727 qualify, and only with
                        // Install equal to 1. Two-part names like v3.5 are skipped.
                        if ((name == "v4" || name.Split('.').Length == 3) && key != null && Convert.ToInt32(key.GetValue("Install", 0)) == 1)
                        {
                            // v4 is reported as the fixed CLR string, since its key name carries
                            // no build number.
                            vers.Add(name == "v4" ? "v4.0.30319" : name);
                        }
                    }
                }
            }
            return vers.ToArray();
        }

        public ArrayList Sites(WebSvrType type)
        {
            ArrayList sites = new ArrayList();
            if (type == WebSvrType.IIS)
            {
                // IIS names come in document order; the file-based list below is sorted instead.
                foreach (XmlElement site in IisDoc().SelectNodes("//sites/site"))
                {
                    sites.Add(site.GetAttribute("name"));
                }
                return sites;
            }
            // CreateDirectory makes conf\vhost if it is absent and returns it. VhostPath with an
            // empty site gives that folder, and each .conf file name without its extension is
            // taken as a site.
            foreach (FileInfo file in Directory.CreateDirectory(VhostPath(type, "")).GetFiles("*.conf"))
            {
                sites.Add(Path.GetFileNameWithoutExtension(file.Name));
            }
            sites.Sort();
            return sites;
        }

        /// <summary>
        /// 站点信息, 没有此站点则 null. NetVer 不带 "v" (IIS: 站点应用程序池的 .NET 版本; Apache / Nginx: 空)
        /// </summary>
        public WebSiteInfo SiteInfo(WebSvrType type, string siteName)
        {
            // SiteStatus is the state of the server service, so every site of one server reports
            // the same value.
            WebSiteInfo info = new WebSiteInfo { Name = siteName, NetVer = "", SiteStatus = WebSvrStatus(type) };
            if (type == WebSvrType.IIS)
            {
                XmlDocument doc = IisDoc();
                XmlElement site = IisSite(doc, siteName);
                if (site == null)
                {
                    return null;
                }
                List<string> domains = new List<string>();
                foreach (XmlElement binding in site.SelectNodes("bindings/binding"))
                {
                    string[] parts = binding.GetAttribute("bindingInformation").Split(':');
                    // The port comes from the first binding only. Later bindings add just their
                    // host names, and an empty host field adds none.
                    info.Port = info.Port == 0 ? int.Parse(parts[1]) : info.Port;
                    if (parts[2] != "")
                    {
                        domains.Add(parts[2]);
                    }
                }
                info.Domain = string.Join(" ", domains);
                // The root application's root virtual directory holds the site folder; its
                // applicationPool attribute is used below.
                XmlElement app = (XmlElement)site.SelectSingleNode("application[@path='/']");
                info.SiteDir = ((XmlElement)app.SelectSingleNode("virtualDirectory[@path='/']")).GetAttribute("physicalPath");
                // Child appends logFile or limits if they are missing, but only in memory, since
                // this document is never saved.
                info.SiteLogDir = ((XmlElement)Child(site, "logFile")).GetAttribute("directory");
                info.ConnLimit = long.Parse(Child(site, "limits").GetAttribute("maxConnections"));
                info.BandLimit = long.Parse(Child(site, "limits").GetAttribute("maxBandwidth"));
                info.DefDoc = IisDocs(IisFiles(doc, siteName, false));
                string pool = app.GetAttribute("applicationPool");
                // A pool named exactly like the site marks a dedicated pool, matching how SiteEdt
                // names pools.
                info.IsSingleAppPool = pool == siteName;
                // Matches the pool by name, then checks that an installed version begins with the
                // pool's runtime plus a dot. For example, v4.0 matches v4.0.30319, giving NetVer
                // 4.0.30319 with the v removed. The last match wins.
                foreach (XmlElement p in doc.SelectNodes("//applicationPools/add"))
                {
                    foreach (string ver in DotNetVer())
                    {
                        if (p.GetAttribute("name") == pool && ver.StartsWith(p.GetAttribute("managedRuntimeVersion") + "."))
                        {
                            info.NetVer = ver.Substring(1);
                        }
                    }
                }
                return info;
            }
            string file = VhostPath(type, siteName);
            if (!File.Exists(file))
            {
                return null;
            }
            string text = File.ReadAllText(file);
            // This is the server's install folder; relative paths in the site file resolve against
            // it.
            string dir = SoftPath(type, ServerName(type));
            bool apache = type == WebSvrType.Apache;
            // Apache takes the port from the VirtualHost header, so "<VirtualHost *:8080>" gives
            // 8080; Nginx takes the listen directive.
            info.Port = int.Parse(apache ? Regex.Match(text, @"<VirtualHost [^>]*:(\d+)>").Groups[1].Value : Directive(text, "listen"));
            // Apache joins ServerName and ServerAlias; Trim drops the trailing space when there is
            // no alias.
            info.Domain = apache ? (Directive(text, "ServerName") + " " + Directive(text, "ServerAlias")).Trim() : Directive(text, "server_name");
            info.SiteDir = FullPath(dir, Directive(text, apache ? "DocumentRoot" : "root"));
            // As SiteEdt writes it, CustomLog holds a quoted path followed by the quoted format,
            // so the first space-separated token is the path. FullPath strips its quotes, and the
            // folder of the result is kept.
            info.SiteLogDir = Path.GetDirectoryName(FullPath(dir, Directive(text, apache ? "CustomLog" : "access_log").Split(' ')[0]));
            info.DefDoc = Directive(text, DocKey(type));
            return info;
        }

        /// <summary>
        /// 保存站点 siteName 为 info (info.Name 可改名); Apache / Nginx 在运行则重启使之生效
        /// </summary>
        public bool SiteEdt(WebSvrType type, string siteName, WebSiteInfo info)
        {
            // The log file is named after the new site name inside the given log folder: D:\logs
            // and site a give D:\logs\a.access.log.
            string log = Path.Combine(info.SiteLogDir, info.Name + ".access.log");
            // Domains are split on single spaces. The first one becomes the Apache ServerName and
            // the rest become aliases.
            string[] domains = info.Domain.Trim().Split(' ');
            if (type == WebSvrType.Apache)
            {
                // Deleting the old file and writing one under info.Name is what renames the site;
                // if the name is unchanged, the file is simply rewritten.
                File.Delete(VhostPath(type, siteName));
                // A Listen line is added only when the site port differs from the main config
                // port. For example, port 8080 with main port 80 and domains "a.com b.com" writes
                // Listen 8080, VirtualHost *:8080, ServerName a.com and ServerAlias b.com.
                File.WriteAllText(VhostPath(type, info.Name), string.Format(ApacheSite, info.Port == WebSvrPort(type) ? "" : "Listen " + info.Port + "\n",
                    info.Port, domains[0], domains.Length > 1 ? "    ServerAlias " + string.Join(" ", domains, 1, domains.Length - 1) + "\n" : "", info.SiteDir, info.DefDoc, log));
                return Apply(type);
            }
            if (type == WebSvrType.Nginx)
            {
                File.Delete(VhostPath(type, siteName));
                // Nginx takes the whole trimmed domain list as one server_name value.
                File.WriteAllText(VhostPath(type, info.Name), string.Format(NginxSite, info.Port, info.Domain.Trim(), info.SiteDir, info.DefDoc, log));
                return Apply(type);
            }
            XmlDocument doc = IisDoc();
            XmlElement site = IisSite(doc, siteName);
            site.SetAttribute("name", info.Name);
            XmlElement bindings = Child(site, "bindings");
            // RemoveAll drops all old bindings, then each domain gets an http binding on all
            // addresses: port 80 and "a.com b.com" give *:80:a.com and *:80:b.com.
            bindings.RemoveAll();
            foreach (string domain in domains)
            {
                XmlElement binding = doc.CreateElement("binding");
                binding.SetAttribute("protocol", "http");
                binding.SetAttribute("bindingInformation", "*:" + info.Port + ":" + domain);
                bindings.AppendChild(binding);
            }
            XmlElement app = (XmlElement)site.SelectSingleNode("application[@path='/']");
            ((XmlElement)app.SelectSingleNode("virtualDirectory[@path='/']")).SetAttribute("physicalPath", info.SiteDir);
            Child(site, "logFile").SetAttribute("directory", info.SiteLogDir);
            Child(site, "limits").SetAttribute("maxConnections", info.ConnLimit.ToString());
            Child(site, "limits").SetAttribute("maxBandwidth", info.BandLimit.ToString());
            // A dedicated pool is named after the site; otherwise the site is moved to
            // DefaultAppPool.
            app.SetAttribute("applicationPool", info.IsSingleAppPool ? info.Name : DefaultPool);
            if (info.IsSingleAppPool)
            {
                XmlElement pools = (XmlElement)doc.SelectSingleNode("//applicationPools");
                XmlElement pool = null;
                // Reuses an existing pool with the site's name (the last one found); otherwise a
                // new add element is appended.
                foreach (XmlElement p in pools.SelectNodes("add"))
                {
                    pool = p.GetAttribute("name") == info.Name ? p : pool;
                }
                if (pool == null)
                {
                    pool = (XmlElement)pools.AppendChild(doc.CreateElement("add"));
                    pool.SetAttribute("name", info.Name);
                }
                // NetVer is accepted with or without a leading v and cut to major.minor:
                // "4.0.30319" becomes "v4.0".
                string[] ver = info.NetVer.TrimStart('v').Split('.');
                pool.SetAttribute("managedRuntimeVersion", "v" + ver[0] + "." + ver[1]);
            }
            // Looks up or creates the location element for the old name. files sits three levels
            // below it (location, system.webServer, defaultDocument), so that location's path is
            // moved to the new name.
            XmlElement files = IisFiles(doc, siteName, true);
            ((XmlElement)files.ParentNode.ParentNode.ParentNode).SetAttribute("path", info.Name);
            // Because this list sits under a location, SetIisDocs starts it with a clear element.
            SetIisDocs(files, info.DefDoc);
            doc.Save(IisConfig);
            return true;
        }

        public bool PhpExist(WebSvrType type)
        {
            // Soft yields null when no php entry is installed for this server.
            return Soft(type, "php") != null;
        }

        public string PhpRootPath(WebSvrType type)
        {
            return Soft(type, "php").GetAttribute("Path");
        }

        public string PhpVersion(WebSvrType type)
        {
            return Soft(type, "php").GetAttribute("Version");
        }

        public bool PhpMyAdminExist(WebSvrType type)
        {
            return Soft(type, "phpmyadmin") != null;
        }

        public string PhpMyAdminPath(WebSvrType type)
        {
            return Soft(type, "phpmyadmin").GetAttribute("Path");
        }

        /// <summary>
        /// 面板装的 phpMyAdmin (任一服务器下) 的版本, 没有则为空
        /// </summary>
        public string PhpMyAdminVersion()
        {
            // Searches every Softs entry regardless of server, taking the first phpmyadmin entry
            // found.
            XmlElement soft = (XmlElement)KnightConfig.Section(KnightConfig.Load(), "Softs").SelectSingleNode("Soft[@Name='phpmyadmin']");
            return soft == null ? "" : soft.GetAttribute("Version");
        }

        public string ZendVer(WebSvrType type)
        {
            XmlElement soft = Soft(type, "zend");
            // Returns a fixed not-installed text, rather than null or an empty string, when there
            // is no zend entry.
            return soft == null ? "未安装" : soft.GetAttribute("Version");
        }

        public bool FtpExist()
        {
            // Presence is read from ScQuery on the Serv-U service, looking for SERVICE_NAME in its
            // result.
            return ScQuery("Serv-U", "SERVICE_NAME");
        }

        public string FtpVer()
        {
            // Multiline mode lets ^ match each line start, so "Version=15.0" anywhere in the ini
            // gives "15.0"; with no such line the result is an empty string.
            return Regex.Match(File.ReadAllText(FtpManager.IniPath), @"(?m)^Version=([^\r\n]*)").Groups[1].Value;
        }

        public string FtpPath()
        {
            return FtpManager.InstallPath;
        }

        public bool AddFTPUser(string ftpUser, string ftpPwd, int diskQuota, string documentRoot)
        {
            return FtpManager.Instance.AddFTPUser(ftpUser, ftpPwd, diskQuota, documentRoot);
        }

        private static string ServerName(WebSvrType type)
        {
            // SoftSvrTypes is indexed by the enum value and lowercased, to match the Soft name of
            // the server itself.
            return SoftSvrTypes[(int)type].ToLower();
        }

        private static XmlElement Soft(WebSvrType type, string name)
        {
            return InstalledSoft(KnightConfig.Load(), type, name);
        }

        private static string SoftPath(WebSvrType type, string name)
        {
            return Soft(type, name).GetAttribute("Path");
        }

        /// <summary>
        /// 服务器的服务 (IIS: W3SVC)
        /// </summary>
        private static string Service(WebSvrType type)
        {
            // Apache and Nginx take their service name from the Service attribute of the server's
            // Soft entry.
            return type == WebSvrType.IIS ? "W3SVC" : Soft(type, ServerName(type)).GetAttribute("Service");
        }

        private static string ConfPath(WebSvrType type)
        {
            return Path.Combine(SoftPath(type, ServerName(type)), "conf", type == WebSvrType.Apache ? "httpd.conf" : "nginx.conf");
        }

        private static string VhostPath(WebSvrType type, string site)
        {
            // An empty site name yields the vhost folder itself, which Sites lists.
            return Path.Combine(SoftPath(type, ServerName(type)), "conf", "vhost", site == "" ? "" : site + ".conf");
        }

        private static string DocKey(WebSvrType type)
        {
            return type == WebSvrType.Apache ? "DirectoryIndex" : "index";
        }

        private static string FullPath(string dir, string path)
        {
            // Quotes are trimmed first. Path.Combine keeps an absolute path as it is and joins a
            // relative one to dir, and GetFullPath then resolves .. segments.
            return Path.GetFullPath(Path.Combine(dir, path.Trim('"')));
        }

        /// <summary>
        /// 配置文本中第一个指令 key 的值 (Apache: 到行尾; Nginx: 到分号), 没有则为空
        /// </summary>
        private static string Directive(string text, string key)
        {
            // The match is case-insensitive and per line. The key must start the line after
            // optional indent and be followed by a space or tab, so a commented "#listen" line is
            // skipped, and the value ends at a semicolon or line end. For example, "  index
            // index.html index.php;" gives "index.html index.php". The key is placed into the
            // pattern as it is.
            return Regex.Match(text, @"(?mi)^([ \t]*" + key + @"[ \t]+)([^;\r\n]*)").Groups[2].Value.Trim();
        }

        private static void EditConf(string file, string key, string value)
        {
            // This is the same pattern as in Directive; group 1 keeps the indent, key and spacing.
            Regex re = new Regex(@"(?mi)^([ \t]*" + key + @"[ \t]+)([^;\r\n]*)");
            // Only the first match is rewritten, and the semicolon and anything after it stay: "
            // listen 80;" with 8080 becomes "    listen 8080;". With no match, the file is written
            // back unchanged.
            File.WriteAllText(file, re.Replace(File.ReadAllText(file), m => m.Groups[1].Value + value, 1));
        }

        /// <summary>
        /// 改过的配置生效: 服务器在运行则重启
        /// </summary>
        private bool Apply(WebSvrType type)
        {
            // A stopped server needs nothing and counts as success; a running one reports the
            // restart result.
            return !WebSvrStatus(type) || WebSvrRestart(type);
        }

        private static string IisConfig
        {
            // The path is recomputed from the registry on every access.
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(InetStpKey))
                {
                    return Path.Combine((string)key.GetValue("InstallPath"), "config", "applicationHost.config");
                }
            }
        }

        private static XmlDocument IisDoc()
        {
            // Each call returns a fresh copy, so changes made through one document persist only
            // when that document is saved to IisConfig.
            XmlDocument doc = new XmlDocument();
            doc.Load(IisConfig);
            return doc;
        }

        private static XmlElement IisSite(XmlDocument doc, string name)
        {
            // Returns the first site with that exact name, or null.
            foreach (XmlElement site in doc.SelectNodes("//sites/site"))
            {
                if (site.GetAttribute("name") == name)
                {
                    return site;
                }
            }
            return null;
        }

        /// <summary>
        /// 默认文档列表 (defaultDocument/files): site 为 null 是服务器的, 否则是 &lt;location path="site"&gt; 中站点的
        /// (没有时读服务器的; create 则新建)
        /// </summary>
        private static XmlElement IisFiles(XmlDocument doc, string site, bool create)
        {
            XmlNode root = doc.DocumentElement;
            if (site != null)
            {
                root = null;
                // Keeps the last location whose path equals the site name.
                foreach (XmlElement loc in doc.DocumentElement.SelectNodes("location"))
                {
                    root = loc.GetAttribute("path") == site ? loc : root;
                }
                // With no site location and no create, falls back to the server-level list, so a
                // site without its own list shows the server defaults.
                if (root == null && !create)
                {
                    return IisFiles(doc, null, false);
                }
                if (root == null)
                {
                    // When creating, a new location for the site is appended to the document root.
                    root = doc.DocumentElement.AppendChild(doc.CreateElement("location"));
                    ((XmlElement)root).SetAttribute("path", site);
                }
            }
            // Child creates each missing level, so the returned element always exists.
            return Child(Child(Child(root, "system.webServer"), "defaultDocument"), "files");
        }

        private static string IisDocs(XmlElement files)
        {
            List<string> docs = new List<string>();
            // Only add entries are collected; clear and any other elements are ignored.
            foreach (XmlElement add in files.SelectNodes("add"))
            {
                docs.Add(add.GetAttribute("value"));
            }
            return string.Join(" ", docs);
        }

        private static void SetIisDocs(XmlElement files, string docs)
        {
            // RemoveAll clears the attributes on files as well as its child elements.
            files.RemoveAll();
            // The chain files, defaultDocument, system.webServer, then location marks a site list.
            // The clear element there stops the server defaults from being inherited.
            if (files.ParentNode.ParentNode.ParentNode.Name == "location")
            {
                files.AppendChild(files.OwnerDocument.CreateElement("clear"));
            }
            // An empty docs string leaves no add entries; a site list then keeps only clear.
            foreach (string value in docs.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                XmlElement add = files.OwnerDocument.CreateElement("add");
                add.SetAttribute("value", value);
                files.AppendChild(add);
            }
        }

        private static XmlElement Child(XmlNode parent, string name)
        {
            XmlElement el = (XmlElement)parent.SelectSingleNode(name);
            // Returns the first child of that name, or a new one appended to parent, so reads
            // through this method can add elements.
            return el ?? (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
        }
    }
}
