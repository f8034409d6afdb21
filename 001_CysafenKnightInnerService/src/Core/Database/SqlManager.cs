/*
 * Runs SQL against the database named by the per-thread DBName. Single queries go through
 * SqlHelper.Exec. Script files are split into GO-separated batches that run in order on one open
 * connection. Because DBName is ThreadStatic, each thread must set it itself before calling; a
 * value set on another thread is not seen.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;

namespace Cysafen.Knight.Core.Database
{
    /// <summary>
    /// MSSQL 的查询与 sql 文件执行, 在 DBName 库上
    /// </summary>
    public class SqlManager
    {
        public static readonly SqlManager Instance = new SqlManager();

        private SqlManager()
        {
        }

        /// <summary>
        /// 本线程 (本次请求) 所用的库名
        /// </summary>
        [ThreadStatic]
        public static string DBName;

        public DataTable GetDataTable(string safeSql)
        {
            // The text runs as given, with no parameters, on the current thread's DBName.
            return SqlHelper.Exec(DBName, safeSql);
        }

        /// <summary>
        /// 登录名是否已存在
        /// </summary>
        public bool MssqlUserExist(string userName)
        {
            // The login name goes in as the @name parameter. Any matching row in the server-wide
            // principal list counts as existing, whatever database DBName names.
            return SqlHelper.Exec(DBName, "SELECT name FROM sys.server_principals WHERE name = @name", "@name", userName).Rows.Count > 0;
        }

        /// <summary>
        /// 执行 sql 文件; 返回执行的批数, 失败为 -1
        /// </summary>
        public int ExecSqlStr(string file)
        {
            try
            {
                // Any failure, whether reading the file or in a batch, is logged and turned into
                // -1. Batches that ran before the failure stay applied.
                return ExecBatches(DBName, File.ReadAllText(file));
            }
            catch (Exception ex)
            {
                Log.GetInstance(typeof(SqlManager)).Error("执行sql文件失败: " + file, ex);
                return -1;
            }
        }

        /// <summary>
        /// 在一个连接上依次执行以 GO 行分开的各批 sql, 返回批数
        /// </summary>
        internal static int ExecBatches(string dbName, string sql)
        {
            int n = 0;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnString(dbName)))
            {
                conn.Open();
                // Multiline makes ^ and $ match at each line, so only a line holding GO alone (any
                // case, surrounding whitespace allowed) splits the script. For example "A\nGO\nB"
                // gives two batches, while GO inside other text stays.
                foreach (string batch in Regex.Split(sql, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    // Blank pieces, such as the one after a trailing GO, are skipped and not
                    // counted.
                    if (batch.Trim().Length == 0)
                    {
                        continue;
                    }
                    using (SqlCommand cmd = new SqlCommand(batch, conn))
                    {
                        // Zero disables the command timeout, so long batches are not cut off.
                        cmd.CommandTimeout = 0;
                        cmd.ExecuteNonQuery();
                    }
                    n++;
                }
            }
            return n;
        }
    }
}
