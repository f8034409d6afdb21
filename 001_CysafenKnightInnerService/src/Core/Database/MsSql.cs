using System;
using System.Collections;
using System.Data;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.Core.Database
{
    public class MsSql : DataBaseController
    {
        public static readonly MsSql instance = new MsSql(); private MsSql() { }
        public static bool AutoDbCrt(DatabaseType type, string siteName, string dbName, string dbUser, string dbPwd) { if (type == DatabaseType.MySql) return MySql.instance.SiteDbCrt(siteName, dbName, dbUser, dbPwd); throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public static bool GetDbInfo(DatabaseType type, string siteName) { if (type == DatabaseType.MySql) return xmlDoc.SiteDbExist(type, siteName); throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public override DataSet Databases() { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public override bool DataBaseCrt(string dbName, int dbSize, string dbPath, int dbLogSize) { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public override bool DataBaseEdt(string dbName, string dbOldName, int dbSize, string dbPath, int dbLogSize) { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public override bool DataBaseBak(string dbName, string path, bool flag) { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public override bool DataBaseRecover(string dbName, string file) { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public override bool DataBaseAttach(string file, string dbName) { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public override string DataBasePath() { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public override bool ExecNonQuery(string sql) { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public override bool DatabaseStatus(bool start) { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public override bool ModifyDBPassword(string userName, string password) { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
    }
}
