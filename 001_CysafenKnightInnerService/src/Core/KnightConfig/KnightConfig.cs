/*
 * Loads, saves and reaches sections of the config XML in the config folder, each under one static
 * lock. Load returns a document with a KnightConfig root even when the file is absent. Section
 * creates any missing top-level section in memory only, so nothing reaches disk until Save.
 */
using System.IO;
using System.Xml;
using Cysafen.Knight.Core.Database;

namespace Cysafen.Knight.Core.KnightConfig
{
    /// <summary>
    /// 配置文件 KnightConfig.xml (配置目录下): 管理员帐号, 自动备份, 双机备份, 已安装软件, 创建的数据库
    /// </summary>
    public partial class KnightConfig
    {
        private static readonly object _Lock = new object();

        public static string FilePath
        {
            get { return Path.Combine(SqlHelper.cfgPath, "KnightConfig.xml"); }
        }

        /// <summary>
        /// 读取配置文件; 没有的节点 (如 Admins, TimingBackups) 由调用者创建
        /// </summary>
        public static XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            lock (_Lock)
            {
                // A missing file yields an empty root; the file is first created by Save.
                if (File.Exists(FilePath))
                {
                    doc.Load(FilePath);
                }
                else
                {
                    doc.AppendChild(doc.CreateElement("KnightConfig"));
                }
            }
            return doc;
        }

        public static void Save(XmlDocument doc)
        {
            lock (_Lock)
            {
                doc.Save(FilePath);
            }
        }

        /// <summary>
        /// 根节点下名为 name 的节点, 没有则新建
        /// </summary>
        public static XmlElement Section(XmlDocument doc, string name)
        {
            // The name is used as an XPath, so it must be a plain element name.
            XmlElement el = (XmlElement)doc.DocumentElement.SelectSingleNode(name);
            if (el == null)
            {
                el = doc.CreateElement(name);
                doc.DocumentElement.AppendChild(el);
            }
            return el;
        }
    }
}
