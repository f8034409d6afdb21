using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Xml;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.Core.Database
{
    public class SqlHelper
    {
        /// <summary>
        /// 配置目录: web.config / app.config 的 appSetting KnightConfigPath, 相对路径按程序根目录
        /// </summary>
        public static string cfgPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            System.Configuration.ConfigurationManager.AppSettings["KnightConfigPath"] ?? "config"));
        public static MsSqlDBInfo GetDBInfo { get { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); } }
        public static void SetDBInfo(MsSqlDBInfo model) { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        /// <summary>
        /// MyConfig.xml (配置目录下) 中 appSettings 的 key 对应的值
        /// </summary>
        public static string getAppSetting(string nodeName)
        {
            XmlElement node = MyConfigNode(LoadMyConfig(), nodeName);
            return node == null ? null : node.GetAttribute("value");
        }

        /// <summary>
        /// 保存 MyConfig.xml 中 appSettings 的多个值: key, value, key, value...
        /// </summary>
        public static void setAppSettings(params string[] pairs)
        {
            lock (typeof(SqlHelper))
            {
                XmlDocument doc = LoadMyConfig();
                for (int i = 0; i + 1 < pairs.Length; i += 2)
                {
                    XmlElement node = MyConfigNode(doc, pairs[i]);
                    if (node == null)
                    {
                        node = doc.CreateElement("add");
                        node.SetAttribute("key", pairs[i]);
                        doc.SelectSingleNode("/configuration/appSettings").AppendChild(node);
                    }
                    node.SetAttribute("value", pairs[i + 1] ?? "");
                }
                doc.Save(Path.Combine(cfgPath, "MyConfig.xml"));
            }
        }

        private static XmlDocument LoadMyConfig()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(cfgPath, "MyConfig.xml"));
            return doc;
        }

        private static XmlElement MyConfigNode(XmlDocument doc, string key)
        {
            foreach (XmlElement node in doc.SelectNodes("/configuration/appSettings/add"))
            {
                if (node.GetAttribute("key") == key)
                {
                    return node;
                }
            }
            return null;
        }
        public static bool initDb() { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
    }
}
