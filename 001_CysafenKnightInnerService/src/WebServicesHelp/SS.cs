/*
 * Appends one entry to an XML security log in the configuration folder. The existing file is
 * loaded, or a new SecurityLog root is made, then a timestamped Log element is added and the whole
 * document is saved.
 */
using System;
using System.IO;
using System.Xml;
using Cysafen.Knight.Core.Database;

namespace Cysafen.Knight.WebServicesHelp
{
    public class SS
    {
        /// <summary>
        /// 记入安全操作日志(配置目录的 SecurityLog.xml)
        /// </summary>
        public void AppendLog(string log)
        {
            string file = Path.Combine(SqlHelper.cfgPath, "SecurityLog.xml");
            XmlDocument doc = new XmlDocument();
            if (File.Exists(file))
            {
                doc.Load(file);
            }
            else
            {
                doc.AppendChild(doc.CreateElement("SecurityLog"));
            }
            XmlElement node = doc.CreateElement("Log");
            // Uses local time on a 24-hour clock, to the second.
            node.SetAttribute("Time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            node.InnerText = log;
            doc.DocumentElement.AppendChild(node);
            doc.Save(file);
        }
    }
}
