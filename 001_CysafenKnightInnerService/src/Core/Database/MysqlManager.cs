/*
 * Read-only helpers for a MySQL server. Queries go through MysqlHelper.Query, and Column flattens
 * results into ArrayLists of first-column strings. GetDirectoryLength works only on the file
 * system.
 */
using System.Collections;
using System.Data;
using System.IO;

namespace Cysafen.Knight.Core.Database
{
    public class MysqlManager
    {
        public static readonly MysqlManager Instance = new MysqlManager();

        private MysqlManager()
        {
        }

        /// <summary>
        /// 库 dbName 下的表名
        /// </summary>
        public ArrayList getTableList(string dbName)
        {
            return Column(MysqlHelper.Query(null, "SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = @p0 ORDER BY TABLE_NAME", dbName));
        }

        /// <summary>
        /// MySQL 的 data 目录 (datadir)
        /// </summary>
        public string getDbPath()
        {
            return MysqlHelper.Query(null, "SELECT @@datadir").Rows[0][0].ToString();
        }

        /// <summary>
        /// 目录 (含子目录) 中文件的总大小
        /// </summary>
        public long GetDirectoryLength(string dirPath)
        {
            long len = 0;
            // Every subdirectory is included; an unreadable or missing folder throws to the
            // caller.
            foreach (FileInfo file in new DirectoryInfo(dirPath).GetFiles("*", SearchOption.AllDirectories))
            {
                len += file.Length;
            }
            return len;
        }

        /// <summary>
        /// 能操作库 dbName 的用户: 有该库权限的与有全局权限的
        /// </summary>
        public ArrayList GetDbUser(string dbName)
        {
            // mysql.db holds LIKE patterns, so the name is tested against each: Db site\_% matches
            // site_1. Users with global SELECT are added; UNION removes duplicates and ORDER BY 1
            // sorts by user.
            return Column(MysqlHelper.Query(null, "SELECT User FROM mysql.db WHERE @p0 LIKE Db UNION SELECT User FROM mysql.user WHERE Select_priv = 'Y' ORDER BY 1", dbName));
        }

        private static ArrayList Column(DataTable dt)
        {
            ArrayList list = new ArrayList();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(row[0].ToString());
            }
            return list;
        }
    }
}
