using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Cysafen.Knight.Core;
using Cysafen.Knight.Core.Common.Utility.IPsec;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.WebServicesHelp
{
    public partial class IS
    {
        public bool MySQLExist() { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public bool MySQLState() { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public bool MySQLConfigureExist() { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public bool MySqlConfig(string server, string userName, string userPwd, int port, string nick) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public string MySqlVer() { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public string MySqlPath() { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public int MySqlListenPort() { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public bool MySqlListenPortSetting(int port) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public bool MySQLPwdReSet(string pwd) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public DataSet Databases(DatabaseType type) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public bool DataBaseCrt(DatabaseType type, string dbName, int dbSize, string dbPath, int dbLogSize) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public bool DataBaseBak(DatabaseType type, string dbName, string path, bool flag) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public bool DataBaseRecover(DatabaseType type, string dbName, string file) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public bool DataBaseAttach(DatabaseType type, string a, string b) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public string DataBasePath(DatabaseType type) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public bool ExecNonQuery(DatabaseType type, string sql) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public bool DatabaseStatus(DatabaseType type, bool start) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
    }
}
