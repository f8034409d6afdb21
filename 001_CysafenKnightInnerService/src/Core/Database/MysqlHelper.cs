using System;
using System.Collections;
using System.Data;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.Core.Database
{
    public class MysqlHelper
    {
        public static MySqlDBInfo GetDBInfo { get { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); } }
        public static void SetDBInfo(MySqlDBInfo model) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public static bool IniDb() { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
    }
}
