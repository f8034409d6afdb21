using System;
using System.Collections;
using System.Data;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.Core.Database
{
    public class MySql : DataBaseController
    {
        public static readonly MySql instance = new MySql(); private MySql() { }
        public bool ExistUser(string userName) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public override DataSet Databases() { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public override bool DataBaseCrt(string dbName, int dbSize, string dbPath, int dbLogSize) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public override bool DataBaseEdt(string dbName, string dbOldName, int dbSize, string dbPath, int dbLogSize) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public override bool DataBaseBak(string dbName, string path, bool flag) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public override bool DataBaseRecover(string dbName, string file) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public override bool DataBaseAttach(string dbName, string folder) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public override string DataBasePath() { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public override bool ExecNonQuery(string sql) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public override bool DatabaseStatus(bool start) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
        public override bool ModifyDBPassword(string userName, string password) { throw new NotImplementedException("MySQL: the database pages, MySQL server settings and DbService's MySQL methods"); }
    }
}
