/*
 * Records databases created by the panel as Database elements in the Databases section of
 * KnightConfig, and looks them up by engine type and site name. Type is stored as the integer text
 * of the enum value, so both methods compare against ((int)type).ToString().
 */
using System.Xml;

namespace Cysafen.Knight.Core
{
    public class xmlDoc
    {
        /// <summary>
        /// 生成xml(创建数据库): 在 KnightConfig.xml 的 Databases 中记录创建的库与其帐号 (建站时创建的另记站点名)
        /// </summary>
        public static bool CreXmlDoc(DatabaseType type, string dbName, string dbUser, string dbPwd, string siteName = "")
        {
            XmlDocument doc = KnightConfig.KnightConfig.Load();
            XmlElement db = doc.CreateElement("Database");
            db.SetAttribute("Type", ((int)type).ToString());
            db.SetAttribute("Site", siteName);
            db.SetAttribute("Name", dbName);
            db.SetAttribute("User", dbUser);
            db.SetAttribute("Password", dbPwd);
            // Nothing checks for an existing entry, so calling twice adds two elements. True is
            // returned whenever no exception occurs.
            KnightConfig.KnightConfig.Section(doc, "Databases").AppendChild(db);
            KnightConfig.KnightConfig.Save(doc);
            return true;
        }

        /// <summary>
        /// 站点 siteName 是否有建站时创建的库
        /// </summary>
        internal static bool SiteDbExist(DatabaseType type, string siteName)
        {
            foreach (XmlElement db in KnightConfig.KnightConfig.Load().SelectNodes("/KnightConfig/Databases/Database"))
            {
                if (db.GetAttribute("Type") == ((int)type).ToString() && db.GetAttribute("Site") == siteName)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
