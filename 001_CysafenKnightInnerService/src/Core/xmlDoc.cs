using System;

namespace Cysafen.Knight.Core
{
    public class xmlDoc
    {
        /// <summary>
        /// 生成xml(创建数据库)
        /// </summary>
        public static bool CreXmlDoc(DatabaseType type, string dbName, string dbUser, string dbPwd)
        {
            throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods");
        }
    }
}
