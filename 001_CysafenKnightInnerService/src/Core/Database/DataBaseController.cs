/*
 * Defines the database-server operations, with one singleton per engine. GetInstance returns the
 * MSSQL instance for MsSql and the MySQL instance for every other type. Callers pick the engine by
 * DatabaseType and then call an operation without knowing which server runs it.
 */
using System.Data;

namespace Cysafen.Knight.Core.Database
{
    /// <summary>
    /// 数据库操作的基类, MySQL 与 MSSQL 各有一个实现
    /// </summary>
    public abstract class DataBaseController
    {
        public static DataBaseController GetInstance(DatabaseType type)
        {
            if (type == DatabaseType.MsSql)
            {
                return MsSql.instance;
            }
            return MySql.instance;
        }

        public abstract DataSet Databases();
        public abstract bool DataBaseCrt(string dbName, int dbSize, string dbPath, int dbLogSize);
        public abstract bool DataBaseEdt(string dbName, string dbOldName, int dbSize, string dbPath, int dbLogSize);
        public abstract bool DataBaseBak(string dbName, string path, bool flag);
        public abstract bool DataBaseRecover(string dbName, string file);
        /// <summary>
        /// Argument order differs between implementations: MsSql takes (file, dbName) and MySql
        /// takes (dbName, folder).
        /// </summary>
        public abstract bool DataBaseAttach(string a, string b);
        public abstract string DataBasePath();
        public abstract bool ExecNonQuery(string sql);
        public abstract bool DatabaseStatus(bool start);
        public abstract bool ModifyDBPassword(string userName, string password);
    }
}
