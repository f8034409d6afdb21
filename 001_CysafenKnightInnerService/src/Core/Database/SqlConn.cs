using System;
using System.Collections;
using System.Data;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.Core.Database
{
    public class SqlConn
    {
        public static bool ConnSql() { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
    }
}
