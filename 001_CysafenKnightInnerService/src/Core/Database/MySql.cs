/*
 * Carries out database operations on MySQL through MysqlHelper, whose Query and Exec open a new
 * connection per call and bind @p0, @p1 and so on in order. MySQL takes no parameters for
 * identifiers and accounts, so those are escaped by Name, Pattern, Account and Quote, and every
 * other value is a parameter. Backup runs mysqldump from the server's install directory. Restore
 * and attach call mysql.knight_restore, which MysqlHelper.IniDb creates, and then run .sql files
 * with MySqlScript. Try turns any exception into a logged false.
 */
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Cysafen.Knight.Core.ResourcesCenter;
using Cysafen.Knight.Entity;
using MySql.Data.MySqlClient;

namespace Cysafen.Knight.Core.Database
{
    public class MySql : DataBaseController
    {
        public static readonly MySql instance = new MySql();
        private static readonly log4net.ILog log = Log.GetInstance(typeof(MySql));

        private MySql()
        {
        }

        public bool ExistUser(string userName)
        {
            // Matches the user name for any host.
            return MysqlHelper.Query(null, "SELECT User FROM mysql.user WHERE User = @p0", userName).Rows.Count > 0;
        }

        /// <summary>
        /// 所有库, 列 database
        /// </summary>
        public override DataSet Databases()
        {
            DataSet ds = new DataSet();
            // The alias is backquoted because database is a reserved word.
            ds.Tables.Add(MysqlHelper.Query(null, "SELECT SCHEMA_NAME AS `database` FROM information_schema.SCHEMATA ORDER BY SCHEMA_NAME"));
            return ds;
        }

        public override bool DataBaseCrt(string dbName, int dbSize, string dbPath, int dbLogSize)
        {
            return Try(() => MysqlHelper.Exec(null, "CREATE DATABASE " + Name(dbName)));
        }

        /// <summary>
        /// MySQL 不能改库名: 建新库, 把表移过去, 删除旧库; 旧库上授予用户的权限改到新库
        /// </summary>
        public override bool DataBaseEdt(string dbName, string dbOldName, int dbSize, string dbPath, int dbLogSize)
        {
            // An unchanged name returns true without touching the server.
            return dbName == dbOldName || Try(() =>
            {
                DataTable tables = MysqlHelper.Query(dbOldName, "SHOW TABLES");  // 没有旧库时在此出错
                MysqlHelper.Exec(null, "CREATE DATABASE " + Name(dbName));
                foreach (DataRow row in tables.Rows)
                {
                    string table = Name(row[0].ToString());
                    // RENAME TABLE across schemas moves each table, e.g. `old`.`t` TO `new`.`t`.
                    MysqlHelper.Exec(null, "RENAME TABLE " + Name(dbOldName) + "." + table + " TO " + Name(dbName) + "." + table);
                }
                // Reached only after every table has moved; an exception in the loop skips the
                // drop.
                MysqlHelper.Exec(null, "DROP DATABASE " + Name(dbOldName));
                // mysql.db keeps Db as a grant pattern, so both the escaped and the literal old
                // name match: old my_db matches my\_db or my_db, and the row gets the escaped new
                // name.
                MysqlHelper.Exec(null, "UPDATE mysql.db SET Db = @p0 WHERE Db IN (@p1, @p2)", Pattern(dbName), Pattern(dbOldName), dbOldName);
                // Grant tables edited directly take effect only after FLUSH PRIVILEGES.
                MysqlHelper.Exec(null, "FLUSH PRIVILEGES");
            });
        }

        /// <summary>
        /// mysqldump 把库备份为目录 path 下的 库名_时间.sql
        /// </summary>
        public override bool DataBaseBak(string dbName, string path, bool flag)
        {
            MySqlDBInfo info = MysqlHelper.GetDBInfo;
            string output = "";
            string file = Path.Combine(path, dbName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".sql");
            // --routines adds stored procedures and functions; the password goes to Downloads.Run
            // separately, so the args logged on failure do not contain it.
            string args = string.Format("--host=\"{0}\" --port={1} --user=\"{2}\" --routines --result-file=\"{3}\" \"{4}\"",
                info.Server, info.Port, info.UserName, file, dbName);
            // The folder is created first, and a nonzero mysqldump exit code counts as failure.
            if (!Try(() => Directory.CreateDirectory(path)) || Downloads.Run(Path.Combine(InstallPath(), "bin", "mysqldump"), args, out output, info.Password) != 0)
            {
                log.Error("mysqldump " + args + ": " + output);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 用备份文件 (.sql) 还原库: 删除并重建后执行
        /// </summary>
        public override bool DataBaseRecover(string dbName, string file)
        {
            return Try(() =>
            {
                // fresh = 1 drops the database and recreates it empty before the file runs in it.
                MysqlHelper.Exec(null, "CALL mysql.knight_restore(@p0, 1)", dbName);
                Script(dbName, file);
            });
        }

        /// <summary>
        /// 把目录 folder 中上传的 .sql 文件 (如 DataBaseBak 的备份) 附加为新库 dbName
        /// </summary>
        public override bool DataBaseAttach(string dbName, string folder)
        {
            return Try(() =>
            {
                // fresh = 0 only creates, so an existing dbName makes CREATE fail and nothing is
                // overwritten; then every file in the folder is run in listing order.
                MysqlHelper.Exec(null, "CALL mysql.knight_restore(@p0, 0)", dbName);
                foreach (string file in Directory.GetFiles(folder))
                {
                    Script(dbName, file);
                }
            });
        }

        /// <summary>
        /// 在库 dbName 上执行 sql 文件
        /// </summary>
        public bool ExecSqlFile(string dbName, string file)
        {
            return Try(() => Script(dbName, file));
        }

        public override string DataBasePath()
        {
            // Reads @@datadir from the server.
            return MysqlManager.Instance.getDbPath();
        }

        public override bool ExecNonQuery(string sql)
        {
            return Try(() => MysqlHelper.Exec(null, sql));
        }

        /// <summary>
        /// 启动或停止服务 MySQL (sc)
        /// </summary>
        public override bool DatabaseStatus(bool start)
        {
            string output;
            return Downloads.Sc(start ? "start" : "stop", "MySQL", out output) == 0;
        }

        public override bool ModifyDBPassword(string userName, string password)
        {
            return Try(() =>
            {
                // One user may have several host entries, and each 'user'@'host' account gets the
                // new password; with no entry the ArgumentException makes Try return false.
                DataTable hosts = MysqlHelper.Query(null, "SELECT Host FROM mysql.user WHERE User = @p0", userName);
                if (hosts.Rows.Count == 0)
                {
                    throw new ArgumentException("没有用户 " + userName);
                }
                foreach (DataRow row in hosts.Rows)
                {
                    MysqlHelper.Exec(null, "SET PASSWORD FOR " + Account(userName, row[0].ToString()) + " = PASSWORD(@p0)", password);
                }
            });
        }

        /// <summary>
        /// 创建站点时创建站点的库与用户 (user@'%', 只有该库的权限), 并记录到配置
        /// </summary>
        internal bool SiteDbCrt(string siteName, string dbName, string dbUser, string dbPwd)
        {
            return Try(() =>
            {
                MysqlHelper.Exec(null, "CREATE DATABASE " + Name(dbName));
                // Host % lets the account connect from any host.
                MysqlHelper.Exec(null, "CREATE USER " + Account(dbUser, "%") + " IDENTIFIED BY @p0", dbPwd);
                // Pattern escapes the name so that site_1 grants on `site\_1`.* and not on other
                // names matching _.
                MysqlHelper.Exec(null, "GRANT ALL PRIVILEGES ON " + Name(Pattern(dbName)) + ".* TO " + Account(dbUser, "%"));
            }) && xmlDoc.CreXmlDoc(DatabaseType.MySql, dbName, dbUser, dbPwd, siteName);
        }

        /// <summary>
        /// 服务 MySQL 的程序 (ini 为 false) 或其 --defaults-file (my.ini)
        /// </summary>
        internal static string ServiceFile(bool ini)
        {
            string bin = Downloads.BinaryPath("MySQL");
            // For an image path "C:\MySQL\bin\mysqld.exe" --defaults-file="C:\MySQL\my.ini" MySQL,
            // false yields C:\MySQL\bin\mysqld.exe and true yields C:\MySQL\my.ini; only one group
            // matches, so joining them gives that value, and no match gives an empty string.
            Match m = Regex.Match(bin, (ini ? "--defaults-file=" : "^") + @"(?:""([^""]+)""|(\S+))");
            return m.Groups[1].Value + m.Groups[2].Value;
        }

        /// <summary>
        /// 安装目录: 程序所在 bin 目录的上一级
        /// </summary>
        internal static string InstallPath()
        {
            // C:\MySQL\bin\mysqld.exe gives C:\MySQL, where mysqldump is looked for under bin.
            return Path.GetDirectoryName(Path.GetDirectoryName(ServiceFile(false)));
        }

        private static void Script(string dbName, string file)
        {
            using (MySqlConnection conn = MysqlHelper.Open(dbName))
            {
                // The connection is opened on dbName, so unqualified statements in the file act on
                // it; MySqlScript splits the text into statements by delimiter.
                new MySqlScript(conn, File.ReadAllText(file)).Execute();
            }
        }

        private static bool Try(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
                return false;
            }
        }

        /// <summary>
        /// 库名, 表名 (不能作参数): 加反引号
        /// </summary>
        private static string Name(string name)
        {
            // a`b becomes `a``b`.
            return "`" + name.Replace("`", "``") + "`";
        }

        /// <summary>
        /// 授权中的库名: _ 与 % 是通配符, 前加 \ 只指这一个库
        /// </summary>
        private static string Pattern(string name)
        {
            // my_db becomes my\_db.
            return name.Replace("_", "\\_").Replace("%", "\\%");
        }

        /// <summary>
        /// 帐号 'user'@'host' (不能作参数): 字符串加引号
        /// </summary>
        private static string Account(string user, string host)
        {
            return Quote(user) + "@" + Quote(host);
        }

        private static string Quote(string text)
        {
            // Backslashes are doubled before quotes are escaped, so the backslash added for a
            // quote is not doubled: O'Neil becomes 'O\'Neil'.
            return "'" + text.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }
    }
}
