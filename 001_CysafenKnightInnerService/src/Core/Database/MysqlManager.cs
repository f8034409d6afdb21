using System;
using System.Collections;
using System.Data;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.Core.Database
{
    public class MysqlManager
    {
        public static readonly MysqlManager Instance = new MysqlManager(); private MysqlManager() { }
        public ArrayList getTableList(string dbName) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public string getDbPath() { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public long GetDirectoryLength(string dirPath) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public ArrayList GetDbUser(string dbName) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
    }
}
