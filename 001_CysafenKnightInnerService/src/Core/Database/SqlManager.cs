using System;
using System.Collections;
using System.Data;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.Core.Database
{
    public class SqlManager
    {
        public static string DBName { get; set; } public static readonly SqlManager Instance = new SqlManager(); private SqlManager() { }
        public DataTable GetDataTable(string safeSql) { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public bool MssqlUserExist(string userName) { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public int ExecSqlStr(string file) { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
    }
}
