/*
 * Carries out database operations on SQL Server through SqlHelper.Exec, which runs parameterized
 * T-SQL against a named database using the saved settings. T-SQL takes no parameters for object
 * names or some literals, so Build has the server assemble those statements from a string
 * expression and run them with sp_executesql. Values arrive only as parameters and are quoted by
 * QUOTENAME or Text. Backup and restore call procedures in master that SqlHelper.initDb creates
 * first. Most methods log a failure and return false instead of throwing.
 */
using System;
using System.Data;
using System.IO;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.Core.Database
{
    /// <summary>
    /// MSSQL (本机默认实例, 服务 MSSQLSERVER), 经 System.Data.SqlClient 以 T-SQL 操作
    /// </summary>
    public class MsSql : DataBaseController
    {
        /// <summary>
        /// The constructor is private, so every caller reaches this one shared instance.
        /// </summary>
        public static readonly MsSql instance = new MsSql();

        private MsSql()
        {
        }

        /// <summary>
        /// MsSql goes to AutoDbCrtMsSql; any other type goes to the MySQL SiteDbCrt.
        /// </summary>
        public static bool AutoDbCrt(DatabaseType type, string siteName, string dbName, string dbUser, string dbPwd)
        {
            if (type == DatabaseType.MsSql)
            {
                return AutoDbCrtMsSql(siteName, dbName, dbUser, dbPwd);
            }
            return MySql.instance.SiteDbCrt(siteName, dbName, dbUser, dbPwd);
        }

        public static bool GetDbInfo(DatabaseType type, string siteName)
        {
            return xmlDoc.SiteDbExist(type, siteName);
        }

        /// <summary>
        /// 创建站点时创建默认的数据库: 库, 登录名及库中的 db_owner 用户, 记入 KnightConfig 的 Databases (xmlDoc)
        /// </summary>
        private static bool AutoDbCrtMsSql(string siteName, string dbName, string dbUser, string dbPwd)
        {
            // The && chain stops at the first failure: database (10 MB data, 3 MB log, in the
            // server's data directory), then a login whose default database is the new one, then a
            // db_owner user in that database; CHECK_POLICY OFF keeps Windows password policy from
            // rejecting dbPwd.
            bool ok = instance.DataBaseCrt(dbName, 10, instance.DataBasePath(), 3)
                && Build("master", "N'CREATE LOGIN ' + QUOTENAME(@user) + N' WITH PASSWORD = ' + " + Text("@pwd") + " + N', DEFAULT_DATABASE = ' + QUOTENAME(@db) + N', CHECK_POLICY = OFF'",
                    "@user", dbUser, "@pwd", dbPwd, "@db", dbName)
                && Run(dbName, string.Format("CREATE USER {0} FOR LOGIN {0}; EXEC sp_addrolemember N'db_owner', @user", Name(dbUser)), "@user", dbUser);
            // The site record is written only after all three SQL steps succeed.
            return ok && xmlDoc.CreXmlDoc(DatabaseType.MsSql, dbName, dbUser, dbPwd, siteName);
        }

        /// <summary>
        /// 用户数据库 (列 name)
        /// </summary>
        public override DataSet Databases()
        {
            DataSet ds = new DataSet();
            // database_id above 4 leaves out the system databases master, tempdb, model and msdb.
            ds.Tables.Add(SqlHelper.Exec("master", "SELECT name FROM sys.databases WHERE database_id > 4 ORDER BY name"));
            return ds;
        }

        /// <summary>
        /// 创建数据库: 数据文件与日志文件在 dbPath 下, 大小以 MB 计
        /// </summary>
        public override bool DataBaseCrt(string dbName, int dbSize, string dbPath, int dbLogSize)
        {
            // For shop in D:\data with sizes 10 and 3, the server builds CREATE DATABASE [shop] ON
            // PRIMARY (NAME = N'shop', FILENAME = N'D:\data\shop.mdf', SIZE = 10MB) LOG ON (NAME =
            // N'shop_log', FILENAME = N'D:\data\shop_log.ldf', SIZE = 3MB); the sizes are ints
            // joined into the expression by the client.
            return Build("master", "N'CREATE DATABASE ' + QUOTENAME(@db) + N' ON PRIMARY (NAME = ' + " + Text("@db") + " + N', FILENAME = ' + " + Text("@mdf") +
                " + N', SIZE = " + dbSize + "MB) LOG ON (NAME = ' + " + Text("@log") + " + N', FILENAME = ' + " + Text("@ldf") + " + N', SIZE = " + dbLogSize + "MB)'",
                "@db", dbName, "@mdf", Path.Combine(dbPath, dbName + ".mdf"), "@log", dbName + "_log", "@ldf", Path.Combine(dbPath, dbName + "_log.ldf"));
        }

        /// <summary>
        /// 编辑数据库: 改名, 数据/日志文件增大到给定大小 (MB); 文件留在原处 (移动文件须使库脱机)
        /// </summary>
        public override bool DataBaseEdt(string dbName, string dbOldName, int dbSize, string dbPath, int dbLogSize)
        {
            try
            {
                // Files are read under the old name before any rename; file_id 1 is the primary
                // data file and 2 the first log; size counts 8 KB pages, so dividing by 128 gives
                // MB.
                DataTable files = SqlHelper.Exec("master", "SELECT name, type, size / 128 AS mb FROM sys.master_files WHERE database_id = DB_ID(@db) AND file_id IN (1, 2)", "@db", dbOldName);
                // The rename runs only when the name changes, with both names bracketed by Name.
                bool ok = dbName == dbOldName || Run("master", string.Format("ALTER DATABASE {0} MODIFY NAME = {1}", Name(dbOldName), Name(dbName)));
                foreach (DataRow file in files.Rows)
                {
                    // Type 0 is the data file; anything else takes the log size.
                    int size = Convert.ToInt32(file["type"]) == 0 ? dbSize : dbLogSize;
                    // Only growth is requested, because a SIZE below the current one makes MODIFY
                    // FILE fail: at 10 MB, dbSize 20 grows the file and dbSize 5 leaves it; after
                    // one failure the remaining files are skipped.
                    if (ok && size > Convert.ToInt32(file["mb"]))
                    {
                        // The new name is used because the rename has already run.
                        ok = Build("master", "N'ALTER DATABASE ' + QUOTENAME(@db) + N' MODIFY FILE (NAME = ' + " + Text("@file") + " + N', SIZE = " + size + "MB)'", "@db", dbName, "@file", file["name"]);
                    }
                }
                return ok;
            }
            catch (Exception ex)
            {
                Log.GetInstance(typeof(MsSql)).Error("编辑数据库失败", ex);
                return false;
            }
        }

        /// <summary>
        /// 备份到 path 下的 库名_时间.bak; flag 为真时压缩备份
        /// </summary>
        public override bool DataBaseBak(string dbName, string path, bool flag)
        {
            // shop backed up to D:\bak gives D:\bak\shop_ followed by the time in yyyyMMddHHmmss
            // and .bak.
            string file = Path.Combine(path, dbName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak");
            // initDb runs first so that knight_backup exists; it creates the procedure only when
            // missing.
            return SqlHelper.initDb() && Run("master", "EXEC dbo.knight_backup @db, @file, @compress", "@db", dbName, "@file", file, "@compress", flag);
        }

        /// <summary>
        /// 从备份文件还原为 dbName
        /// </summary>
        public override bool DataBaseRecover(string dbName, string file)
        {
            // knight_restore switches the database to single user, restores WITH REPLACE, returns
            // it to multi user and re-raises any restore error, so Run reports false.
            return SqlHelper.initDb() && Run("master", "EXEC dbo.knight_restore @db, @file", "@db", dbName, "@file", file);
        }

        /// <summary>
        /// 附加数据库: 上传的 .mdf 与同目录的 .ldf 复制到数据目录后 FOR ATTACH
        /// </summary>
        public override bool DataBaseAttach(string file, string dbName)
        {
            try
            {
                string dir = DataBasePath();
                // The log file is the first .ldf in the upload's folder; with none, the index
                // throws and the method returns false.
                string log = Directory.GetFiles(Path.GetDirectoryName(file), "*.ldf")[0];
                string mdf = Path.Combine(dir, Path.GetFileName(file));
                string ldf = Path.Combine(dir, Path.GetFileName(log));
                // File.Copy without overwrite throws when the data directory already has a file of
                // that name, which ends in false.
                File.Copy(file, mdf);
                File.Copy(log, ldf);
                return Build("master", "N'CREATE DATABASE ' + QUOTENAME(@db) + N' ON (FILENAME = ' + " + Text("@mdf") + " + N'), (FILENAME = ' + " + Text("@ldf") + " + N') FOR ATTACH'",
                    "@db", dbName, "@mdf", mdf, "@ldf", ldf);
            }
            catch (Exception ex)
            {
                Log.GetInstance(typeof(MsSql)).Error("附加数据库失败", ex);
                return false;
            }
        }

        /// <summary>
        /// 数据文件的默认目录 (master 数据文件所在目录)
        /// </summary>
        public override string DataBasePath()
        {
            try
            {
                // Cuts off the file name at the last backslash: C:\MSSQL\DATA\master.mdf has 24
                // characters, the backslash is 11th from the end, and LEFT keeps 13, giving
                // C:\MSSQL\DATA.
                DataTable dt = SqlHelper.Exec("master", "SELECT LEFT(physical_name, LEN(physical_name) - CHARINDEX(N'\\', REVERSE(physical_name))) FROM sys.master_files WHERE database_id = 1 AND file_id = 1");
                // database_id 1 is master, whose primary file sits in the default data directory.
                return (string)dt.Rows[0][0];
            }
            catch (Exception ex)
            {
                Log.GetInstance(typeof(MsSql)).Error("读取mssql数据目录失败", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// 在 master 上执行 sql (可含 GO 分批)
        /// </summary>
        public override bool ExecNonQuery(string sql)
        {
            try
            {
                SqlManager.ExecBatches("master", sql);
                return true;
            }
            catch (Exception ex)
            {
                Log.GetInstance(typeof(MsSql)).Error("执行sql失败", ex);
                return false;
            }
        }

        /// <summary>
        /// 启动或停止 MSSQLSERVER 服务
        /// </summary>
        public override bool DatabaseStatus(bool start)
        {
            string output;
            // Exit code 0 from Sc counts as success.
            return ResourcesCenter.Downloads.Sc(start ? "start" : "stop", "MSSQLSERVER", out output) == 0;
        }

        /// <summary>
        /// 修改登录名的密码; 是保存的连接用户时一并保存新密码
        /// </summary>
        public override bool ModifyDBPassword(string userName, string password)
        {
            // The login name is quoted by QUOTENAME and the password by Text, so both reach the
            // server as parameters.
            if (!Build("master", "N'ALTER LOGIN ' + QUOTENAME(@user) + N' WITH PASSWORD = ' + " + Text("@pwd"), "@user", userName, "@pwd", password))
            {
                return false;
            }
            MsSqlDBInfo info = SqlHelper.GetDBInfo;
            // Only when the changed login is the saved connection user is the new password stored,
            // so later connections keep working.
            if (info.UserName == userName)
            {
                info.Password = password;
                SqlHelper.SetDBInfo(info);
            }
            return true;
        }

        private static bool Run(string dbName, string sql, params object[] args)
        {
            try
            {
                SqlHelper.Exec(dbName, sql, args);
                return true;
            }
            catch (Exception ex)
            {
                Log.GetInstance(typeof(MsSql)).Error("mssql执行失败", ex);
                return false;
            }
        }

        // SQL 不能参数化的名称: 方括号引起
        private static string Name(string name)
        {
            // a]b becomes [a]]b].
            return "[" + name.Replace("]", "]]") + "]";
        }

        // 由服务器拼成语句再执行: expr 是 T-SQL 的字符串表达式, 值都是参数, 名称由 QUOTENAME 引起, 文字由 Text 引起
        private static bool Build(string dbName, string expr, params object[] args)
        {
            // The batch is DECLARE @sql nvarchar(max) = expr; EXEC sp_executesql @sql, so the
            // parameters feed the expression and the finished statement holds only quoted text.
            return Run(dbName, "DECLARE @sql nvarchar(max) = " + expr + "; EXEC sp_executesql @sql", args);
        }

        // SQL 不能参数化的文字 (文件名, 密码): 把参数 param 的值引起为 N'...' 的 T-SQL 表达式
        private static string Text(string param)
        {
            // Text("@pwd") yields N'N''' + REPLACE(@pwd, N'''', N'''''') + N'''', which turns the
            // value it's into the literal N'it''s' when the server builds the statement.
            return "N'N''' + REPLACE(" + param + ", N'''', N'''''') + N''''";
        }
    }
}
