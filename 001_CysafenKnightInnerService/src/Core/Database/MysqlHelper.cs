/*
 * Keeps MySQL connection settings in MyConfig.xml through SqlHelper's appSettings helpers and runs
 * MySQL statements over connections opened by Open. Query and Exec bind positional parameters @p0,
 * @p1 and so on, and dispose their connection before returning. IniDb installs knight_restore, the
 * procedure that MySql's restore and attach methods call.
 */
using System;
using System.Data;
using Cysafen.Knight.Entity;
using MySql.Data.MySqlClient;

namespace Cysafen.Knight.Core.Database
{
    public class MysqlHelper
    {
        /// <summary>
        /// MyConfig.xml 中保存的 MySQL 连接设置
        /// </summary>
        public static MySqlDBInfo GetDBInfo
        {
            get
            {
                int port;
                // A missing or non-numeric port leaves port at 0.
                int.TryParse(SqlHelper.getAppSetting("MySqlPort"), out port);
                return new MySqlDBInfo
                {
                    Server = SqlHelper.getAppSetting("MySqlServer"),
                    UserName = SqlHelper.getAppSetting("MySqlUser"),
                    Password = SqlHelper.getAppSetting("MySqlPwd"),
                    Port = port,
                    Nick = SqlHelper.getAppSetting("MySqlNick")
                };
            }
        }

        public static void SetDBInfo(MySqlDBInfo model)
        {
            // All five keys are written with a single save of the file.
            SqlHelper.setAppSettings("MySqlServer", model.Server, "MySqlUser", model.UserName, "MySqlPwd", model.Password,
                "MySqlPort", model.Port.ToString(), "MySqlNick", model.Nick);
        }

        /// <summary>
        /// 初始化mysql数据库服务器: 创建恢复 (还原备份, 附加数据库) 用的存储过程 mysql.knight_restore(库名, 是否先删除旧库)
        /// </summary>
        public static bool IniDb()
        {
            try
            {
                // Dropped and recreated on each call, so the server's copy follows the body below.
                Exec(null, "DROP PROCEDURE IF EXISTS mysql.knight_restore");
                // Database names cannot be parameters, so the procedure builds DROP and CREATE
                // with backquotes doubled and runs them with PREPARE; fresh 0 skips the drop, so
                // an existing database makes CREATE fail.
                Exec(null, @"CREATE PROCEDURE mysql.knight_restore(IN db VARCHAR(64), IN fresh INT)
BEGIN
  IF fresh THEN
    SET @knight_sql = CONCAT('DROP DATABASE IF EXISTS `', REPLACE(db, '`', '``'), '`');
    PREPARE st FROM @knight_sql; EXECUTE st; DEALLOCATE PREPARE st;
  END IF;
  SET @knight_sql = CONCAT('CREATE DATABASE `', REPLACE(db, '`', '``'), '`');
  PREPARE st FROM @knight_sql; EXECUTE st; DEALLOCATE PREPARE st;
END");
                return true;
            }
            catch (Exception ex)
            {
                Log.GetInstance(typeof(MysqlHelper)).Error("IniDb", ex);
                return false;
            }
        }

        /// <summary>
        /// 打开到 info (默认为保存的设置) 的连接, db 为空时不选库
        /// </summary>
        internal static MySqlConnection Open(string db, MySqlDBInfo info = null)
        {
            // With no info, the saved settings are read again on each call.
            info = info ?? GetDBInfo;
            MySqlConnectionStringBuilder cs = new MySqlConnectionStringBuilder
            {
                Server = info.Server,
                Port = (uint)info.Port,
                UserID = info.UserName,
                Password = info.Password,
                Database = db ?? "",
                CharacterSet = "utf8mb4",
                AllowUserVariables = true,
                Pooling = false  // 每次都按设置登录 (改密码后旧密码不再能连)
            };
            MySqlConnection conn = new MySqlConnection(cs.ConnectionString);
            conn.Open();
            // MySql.Data 6.9 不认识 utf8mb3 (MariaDB 10.6 起 information_schema 等的字符集): 结果统一转为 utf8mb4
            new MySqlCommand("SET NAMES utf8mb4", conn).ExecuteNonQuery();
            return conn;
        }

        /// <summary>
        /// 带参数 @p0, @p1... 的查询
        /// </summary>
        internal static DataTable Query(string db, string sql, params object[] args)
        {
            using (MySqlConnection conn = Open(db))
            {
                DataTable dt = new DataTable();
                // The adapter fills the table, and the connection is disposed when Query returns.
                new MySqlDataAdapter(Command(conn, sql, args)).Fill(dt);
                return dt;
            }
        }

        internal static int Exec(string db, string sql, params object[] args)
        {
            using (MySqlConnection conn = Open(db))
            {
                return Command(conn, sql, args).ExecuteNonQuery();
            }
        }

        private static MySqlCommand Command(MySqlConnection conn, string sql, object[] args)
        {
            MySqlCommand cmd = new MySqlCommand(sql, conn);
            for (int i = 0; i < args.Length; i++)
            {
                // Query(db, sql, "a", 5) binds @p0 = "a" and @p1 = 5.
                cmd.Parameters.AddWithValue("@p" + i, args[i]);
            }
            return cmd;
        }
    }
}
