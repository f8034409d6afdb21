/*
 * Exposes MySQL management to the web side. It covers service checks through sc, connection
 * settings saved by MysqlHelper, the version and install path from Core.Database.MySql, and the
 * listen port, which is read from and written to the port line of the server's ini file. The
 * generic database calls at the end choose an engine by DatabaseType and pass straight through to
 * DataBaseController.GetInstance(type). Changing the port or the root password also updates the
 * saved connection settings when they used the old value, so the panel can still connect
 * afterwards.
 */
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Cysafen.Knight.Core;
using Cysafen.Knight.Core.Database;
using Cysafen.Knight.Core.ResourcesCenter;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.WebServicesHelp
{
    public partial class IS
    {
        /// <summary>
        /// 有服务 MySQL
        /// </summary>
        public bool MySQLExist()
        {
            // True when sc query succeeds and its output lists SERVICE_NAME, meaning a service
            // named MySQL exists.
            return ScQuery("MySQL", "SERVICE_NAME");
        }

        public bool MySQLState()
        {
            // True only when sc query succeeds and its output contains RUNNING.
            return ScQuery("MySQL", "RUNNING");
        }

        /// <summary>
        /// 还没有保存 MySQL 的连接设置
        /// </summary>
        public bool MySQLConfigureExist()
        {
            // True when the saved Server is null or empty, so true means no settings have been
            // saved yet.
            return string.IsNullOrEmpty(MysqlHelper.GetDBInfo.Server);
        }

        /// <summary>
        /// 能连上时保存连接设置 (并初始化服务器的存储过程)
        /// </summary>
        public bool MySqlConfig(string server, string userName, string userPwd, int port, string nick)
        {
            MySqlDBInfo info = new MySqlDBInfo { Server = server, UserName = userName, Password = userPwd, Port = port, Nick = nick };
            try
            {
                // Opening and disposing a connection is the test. Any exception returns false and
                // nothing is saved.
                MysqlHelper.Open(null, info).Dispose();
            }
            catch
            {
                return false;
            }
            // Settings are saved only after the test connection opened, and IniDb runs only after
            // that.
            MysqlHelper.SetDBInfo(info);
            MysqlHelper.IniDb();
            return true;
        }

        public string MySqlVer()
        {
            string output;
            // The exit code is ignored; only the output text is parsed.
            Downloads.Run(Core.Database.MySql.ServiceFile(false), "--version", out output);
            // Takes the token after Ver, so output such as "mysqld Ver A.B.C for ..." gives
            // "A.B.C". No match gives an empty string.
            return Regex.Match(output, @"Ver\s+(\S+)").Groups[1].Value;
        }

        public string MySqlPath()
        {
            return Core.Database.MySql.InstallPath();
        }

        /// <summary>
        /// my.ini 的 port
        /// </summary>
        public int MySqlListenPort()
        {
            // Reads the first port line, using multiline anchors; for example, "port = 3307" gives
            // 3307. With no such line the group is empty and int.Parse throws.
            return int.Parse(Regex.Match(File.ReadAllText(Core.Database.MySql.ServiceFile(true)), @"(?m)^\s*port\s*=\s*(\d+)").Groups[1].Value);
        }

        /// <summary>
        /// 改 my.ini 的 port, 服务在运行时重启它; 保存的连接用旧端口时一并改
        /// </summary>
        public bool MySqlListenPortSetting(int port)
        {
            MySqlDBInfo info = MysqlHelper.GetDBInfo;
            // The saved port is compared with the ini value before the ini is rewritten. In the
            // other order the comparison would read the new port and leave the saved port stale.
            if (info.Port == MySqlListenPort())
            {
                info.Port = port;
                MysqlHelper.SetDBInfo(info);
            }
            string ini = Core.Database.MySql.ServiceFile(true);
            // Every port line is rewritten, and ${1} keeps its indentation and spacing.
            File.WriteAllText(ini, Regex.Replace(File.ReadAllText(ini), @"(?m)^(\s*port\s*=\s*)\d+", "${1}" + port));
            // Returns true when the service is not running. Otherwise both DatabaseStatus calls,
            // false then true, must return true for the restart on the new port to count as a
            // success.
            return !MySQLState() || (DatabaseStatus(DatabaseType.MySql, false) && DatabaseStatus(DatabaseType.MySql, true));
        }

        /// <summary>
        /// 改 root 的密码; 保存的连接用 root 时一并改
        /// </summary>
        public bool MySQLPwdReSet(string pwd)
        {
            // If the password change fails, the saved settings stay as they were.
            if (!Core.Database.MySql.instance.ModifyDBPassword("root", pwd))
            {
                return false;
            }
            MySqlDBInfo info = MysqlHelper.GetDBInfo;
            // Saved settings change only when they log in as root; any other saved user keeps its
            // password.
            if (info.UserName == "root")
            {
                info.Password = pwd;
                MysqlHelper.SetDBInfo(info);
            }
            return true;
        }

        public DataSet Databases(DatabaseType type)
        {
            // These wrappers add nothing: each result and each exception comes from the controller
            // chosen by type.
            return DataBaseController.GetInstance(type).Databases();
        }

        public bool DataBaseCrt(DatabaseType type, string dbName, int dbSize, string dbPath, int dbLogSize)
        {
            return DataBaseController.GetInstance(type).DataBaseCrt(dbName, dbSize, dbPath, dbLogSize);
        }

        public bool DataBaseBak(DatabaseType type, string dbName, string path, bool flag)
        {
            return DataBaseController.GetInstance(type).DataBaseBak(dbName, path, flag);
        }

        public bool DataBaseRecover(DatabaseType type, string dbName, string file)
        {
            return DataBaseController.GetInstance(type).DataBaseRecover(dbName, file);
        }

        public bool DataBaseAttach(DatabaseType type, string a, string b)
        {
            return DataBaseController.GetInstance(type).DataBaseAttach(a, b);
        }

        public string DataBasePath(DatabaseType type)
        {
            return DataBaseController.GetInstance(type).DataBasePath();
        }

        public bool ExecNonQuery(DatabaseType type, string sql)
        {
            return DataBaseController.GetInstance(type).ExecNonQuery(sql);
        }

        public bool DatabaseStatus(DatabaseType type, bool start)
        {
            return DataBaseController.GetInstance(type).DatabaseStatus(start);
        }
    }
}
