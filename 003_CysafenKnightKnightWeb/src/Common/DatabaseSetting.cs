/*
 * Holds four database path strings as plain get/set properties: a SQL Server Express data path and
 * backup path, and a MySQL install path and backup path. The class is marked Serializable so it
 * can go through .NET runtime serialization.
 */
namespace Cysafen.Knight.KnightWeb.Common
{
    /// <summary>
    /// 数据库设置
    /// </summary>
    [System.Serializable]
    public class DatabaseSetting
    {
        private string _mssqlPath;
        /// <summary>
        /// mssqlexpress数据库存放的路径
        /// </summary>
        public string MssqlPath
        {
            get { return _mssqlPath; }
            set { _mssqlPath = value; }
        }

        private string _mssqlBakPath;
        /// <summary>
        /// 数据库备份路径
        /// </summary>
        public string MssqlBakPath
        {
            get { return _mssqlBakPath; }
            set { _mssqlBakPath = value; }
        }

        /// <summary>
        /// 安装的Mysql路径
        /// </summary>
        private string _mysqlPath;

        /// <summary>
        /// Each property reads and writes its backing field directly, with no checks, so null or
        /// relative paths are stored as given.
        /// </summary>
        public string MysqlPath
        {
            get { return _mysqlPath; }
            set { _mysqlPath = value; }
        }

        /// <summary>
        /// 数据库备份路径
        /// </summary>
        private string _mysqlBakPath;

        public string MysqlBakPath
        {
            get { return _mysqlBakPath; }
            set { _mysqlBakPath = value; }
        }
    }
}
