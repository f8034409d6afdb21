/*
 * Keeps settings in MyConfig.xml under the config directory and runs T-SQL for the MSSQL code.
 * getAppSetting and setAppSettings read and write appSettings add elements and serve both the
 * MSSQL and the MySQL connection settings. ConnString turns the MSSQL settings into a connection
 * string, and Exec runs one parameterized batch over a new connection. initDb installs in master
 * the backup and restore procedures that MsSql calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.Core.Database
{
    public class SqlHelper
    {
        /// <summary>
        /// 配置目录: web.config / app.config 的 appSetting KnightConfigPath, 相对路径按程序根目录
        /// </summary>
        public static string cfgPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            System.Configuration.ConfigurationManager.AppSettings["KnightConfigPath"] ?? "config"));
        /// <summary>
        /// MSSQL 连接设置 (MyConfig.xml 的 MsSqlServer, MsSqlUser, MsSqlPwd)
        /// </summary>
        public static MsSqlDBInfo GetDBInfo
        {
            // MyConfig.xml is reloaded on each access, so values saved by SetDBInfo show up at the
            // next read.
            get { return new MsSqlDBInfo { Server = getAppSetting("MsSqlServer"), UserName = getAppSetting("MsSqlUser"), Password = getAppSetting("MsSqlPwd") }; }
        }

        public static void SetDBInfo(MsSqlDBInfo model)
        {
            setAppSettings("MsSqlServer", model.Server, "MsSqlUser", model.UserName, "MsSqlPwd", model.Password);
        }

        /// <summary>
        /// 连接 dbName 库的连接字符串: 未设置服务器时为本机默认实例, 未设置用户时用 Windows 身份验证
        /// </summary>
        internal static string ConnString(string dbName)
        {
            MsSqlDBInfo info = GetDBInfo;
            SqlConnectionStringBuilder b = new SqlConnectionStringBuilder();
            // The server . is the local default instance.
            b.DataSource = string.IsNullOrEmpty(info.Server) ? "." : info.Server;
            b.InitialCatalog = dbName;
            if (string.IsNullOrEmpty(info.UserName))
            {
                b.IntegratedSecurity = true;
            }
            else
            {
                b.UserID = info.UserName;
                b.Password = info.Password;
            }
            return b.ToString();
        }

        /// <summary>
        /// 在 dbName 库执行 sql, 参数按 "@名", 值, "@名", 值... 给出; 返回第一个结果集 (没有则为空表)
        /// </summary>
        internal static DataTable Exec(string dbName, string sql, params object[] args)
        {
            using (SqlConnection conn = new SqlConnection(ConnString(dbName)))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            using (SqlDataAdapter da = new SqlDataAdapter(cmd))
            {
                // 0 removes the time limit, so long BACKUP and RESTORE batches can finish.
                cmd.CommandTimeout = 0;
                // Arguments are read in pairs, and an odd trailing item is ignored: ("@db",
                // "shop", "@file", null) binds @db = shop and @file = NULL.
                for (int i = 0; i + 1 < args.Length; i += 2)
                {
                    // DBNull is used because a plain null value leaves the parameter unsent.
                    cmd.Parameters.AddWithValue((string)args[i], args[i + 1] ?? DBNull.Value);
                }
                DataTable dt = new DataTable("Table");
                // Fill keeps the first result set, and statements with none leave an empty table.
                da.Fill(dt);
                return dt;
            }
        }
        /// <summary>
        /// MyConfig.xml (配置目录下) 中 appSettings 的 key 对应的值
        /// </summary>
        public static string getAppSetting(string nodeName)
        {
            XmlElement node = MyConfigNode(LoadMyConfig(), nodeName);
            // A missing key gives null; a missing file throws from Load.
            return node == null ? null : node.GetAttribute("value");
        }

        /// <summary>
        /// 保存 MyConfig.xml 中 appSettings 的多个值: key, value, key, value...
        /// </summary>
        public static void setAppSettings(params string[] pairs)
        {
            // The load, change, save sequence runs under a lock, so concurrent saves in this
            // process cannot drop each other's keys.
            lock (typeof(SqlHelper))
            {
                XmlDocument doc = LoadMyConfig();
                for (int i = 0; i + 1 < pairs.Length; i += 2)
                {
                    XmlElement node = MyConfigNode(doc, pairs[i]);
                    if (node == null)
                    {
                        // A key that does not exist yet gets a new add element under appSettings.
                        node = doc.CreateElement("add");
                        node.SetAttribute("key", pairs[i]);
                        doc.SelectSingleNode("/configuration/appSettings").AppendChild(node);
                    }
                    // A null value is stored as an empty string.
                    node.SetAttribute("value", pairs[i + 1] ?? "");
                }
                doc.Save(Path.Combine(cfgPath, "MyConfig.xml"));
            }
        }

        private static XmlDocument LoadMyConfig()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(cfgPath, "MyConfig.xml"));
            return doc;
        }

        private static XmlElement MyConfigNode(XmlDocument doc, string key)
        {
            foreach (XmlElement node in doc.SelectNodes("/configuration/appSettings/add"))
            {
                // The first element with the key wins.
                if (node.GetAttribute("key") == key)
                {
                    return node;
                }
            }
            return null;
        }

        // 备份: BACKUP DATABASE 到文件 (@compress = 1 时压缩)
        private const string BackupProc = @"CREATE PROCEDURE dbo.knight_backup @db sysname, @file nvarchar(1000), @compress bit = 0
AS
SET NOCOUNT ON
IF @compress = 1
    BACKUP DATABASE @db TO DISK = @file WITH INIT, COMPRESSION
ELSE
    BACKUP DATABASE @db TO DISK = @file WITH INIT";

        // 恢复: 断开库的其他连接, 从文件 RESTORE (覆盖同名库), 再恢复多用户
        private const string RestoreProc = @"CREATE PROCEDURE dbo.knight_restore @db sysname, @file nvarchar(1000)
AS
SET NOCOUNT ON
DECLARE @sql nvarchar(400), @err nvarchar(2048)
IF DB_ID(@db) IS NOT NULL
BEGIN
    SET @sql = N'ALTER DATABASE ' + QUOTENAME(@db) + N' SET SINGLE_USER WITH ROLLBACK IMMEDIATE'
    EXEC (@sql)
END
BEGIN TRY
    RESTORE DATABASE @db FROM DISK = @file WITH REPLACE
END TRY
BEGIN CATCH
    SET @err = ERROR_MESSAGE()
END CATCH
IF DB_ID(@db) IS NOT NULL
BEGIN
    SET @sql = N'ALTER DATABASE ' + QUOTENAME(@db) + N' SET MULTI_USER'
    EXEC (@sql)
END
IF @err IS NOT NULL
    RAISERROR (N'%s', 16, 1, @err)";

        /// <summary>
        /// 初始化mssql数据库服务器: 在 master 中创建备份和恢复的存储过程 (已有则不变)
        /// </summary>
        public static bool initDb()
        {
            try
            {
                // CREATE PROCEDURE must start its own batch, so the body is passed as a parameter
                // and run by EXEC only when OBJECT_ID finds no such procedure; a server that
                // already has it keeps its old body.
                const string sql = "IF OBJECT_ID(@name, N'P') IS NULL EXEC (@body)";
                Exec("master", sql, "@name", "dbo.knight_backup", "@body", BackupProc);
                // knight_restore catches the RESTORE error so MULTI_USER is set again before
                // RAISERROR re-raises it at severity 16; '%s' keeps % signs in the message
                // literal.
                Exec("master", sql, "@name", "dbo.knight_restore", "@body", RestoreProc);
                return true;
            }
            catch (Exception ex)
            {
                Log.GetInstance(typeof(SqlHelper)).Error("初始化mssql失败", ex);
                return false;
            }
        }
    }
}
