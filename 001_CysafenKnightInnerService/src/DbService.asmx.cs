/*
 * Exposes database, file-backup, FTP and scheduled-backup operations as SOAP web methods, each of
 * which forwards its arguments to a helper in the Core layer and returns that helper's result
 * unchanged. Every web method reads the incoming UserHeader into _Uh and carries the
 * KnightSoapExtension attribute. The class adds only small guards, such as returning false or null
 * on empty strings. SqlManager calls depend on the shared SqlManager.DBName being assigned before
 * SqlManager.Instance is used. Backup and mutual-backup records are read and written through a new
 * KnightConfig created for each call.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Cysafen.Knight.Core;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Cysafen.Knight.Core.Database;
using Cysafen.Knight.Entity;
using Cysafen.Knight.InnerService.SoapHandler;
using Cysafen.Knight.Core.KnightConfig;
using Cysafen.Knight.Core.Ftp;
using System.Reflection;
using log4net;

namespace Cysafen.Knight.InnerService
{
    /// <summary>
    /// DbService 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class DbService : System.Web.Services.WebService
    {
        /// <summary>
        /// Runs as a field initializer, so GetCurrentMethod is the constructor and DeclaringType
        /// resolves to DbService; log entries are therefore tagged with this class's type.
        /// </summary>
        private log4net.ILog log4
            = Core.Log.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The SoapHeader attributes name this field, so ASP.NET fills it with the caller's
        /// UserHeader before each attributed method runs; it must stay public and keep the name
        /// "_Uh" or header binding fails.
        /// </summary>
        public SoapHandler.UserHeader _Uh;

        /// <summary>
        /// 编辑数据库
        /// </summary>
        /// <param name="DbName">修改后名称</param>
        /// <param name="DbOldName">修改前名称</param>
        /// <param name="DbSize">数据库日志大小</param>
        /// <param name="DbPath">数据库地址</param>
        /// <param name="DbLogSize">日志文件大小</param>
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [WebMethod(Description = "数据库编辑")]
        [KnightSoapExtension]
        public bool DataBaseEdt(DatabaseType type, string DbName, string DbOldName, int DbSize, string DbPath, int DbLogSize)
        {
            
                log4.Info("数据库编辑");

            // GetInstance selects the controller for the given database type, so one web method
            // serves every engine that DataBaseController supports.
            return DataBaseController.GetInstance(type).DataBaseEdt(DbName, DbOldName, DbSize, DbPath, DbLogSize);
        }


        /// <summary>
        /// 文件备份
        /// </summary>
        /// <param name="strname">文件名</param>
        /// <param name="frompath">文件原目录</param>
        /// <param name="topath">文件备份目录</param>
        [KnightSoapExtension]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [WebMethod(Description = "文件备份")]
        public bool fileBak(string strname, string frompath,string topath)
        {
          
                log4.Info("文件备份");

            // Delegates entirely to the static FileBak helper; the boolean it returns is passed to
            // the caller as is.
            return Core.Files.FileBak.fileBak(strname, frompath, topath);
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [WebMethod(Description = "创建站点时创建默认的数据库")]
        [KnightSoapExtension]
        public bool AutoDbCrt(DatabaseType dbType, string SiteName, string dbName, string dbUser, string dbPwd)
        {
            log4.Info("创建站点时创建默认的数据库");

         // The call goes to Core.Database.MsSql whatever dbType is, and dbType is forwarded as the
         // first argument.
         return    Core.Database.MsSql.AutoDbCrt(dbType,SiteName, dbName, dbUser, dbPwd);
        }
           
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "点击站点时获取默认创建的数据库信息")]
        public bool GetDbInfo(DatabaseType type, string SiteName)
        {
            log4.Info("点击站点时获取默认创建的数据库信息");


            // Like AutoDbCrt, this dispatches through MsSql and passes the type along rather than
            // choosing a helper by it.
            return   Core.Database.MsSql.GetDbInfo(type,SiteName);
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [WebMethod(Description = "获取某一MySql数据库下的表")]
        [KnightSoapExtension]
        public ArrayList getTableList(string dbName)
        {

            // This method, getDbPath, GetDirectoryLength and GetDbUser are thin pass-throughs to
            // the MysqlManager singleton, with no argument checks of their own.
            return MysqlManager.Instance.getTableList(dbName);
          
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [WebMethod(Description = "获取所有MySql数据库的data路径")]
        [KnightSoapExtension]
        public string getDbPath()
        {
            return MysqlManager.Instance.getDbPath();
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "获取mysql的大小")]
        public long GetDirectoryLength(string dirPath)
        {
            return MysqlManager.Instance.GetDirectoryLength(dirPath);
        }


        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [WebMethod(Description = "获取可操作mysql的用户")]
        [KnightSoapExtension]
        public ArrayList GetDbUser(string dbName)
        {
            return MysqlManager.Instance.GetDbUser(dbName);
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [WebMethod(Description = "获取可操作mysql的用户")]
        [KnightSoapExtension]
        public bool ExistMysqlUser(string userName)
        {
            // A null or empty name returns false at once, without asking MySql.instance about it.
            if (String.IsNullOrEmpty(userName))
            {
                return false;
            }
            return Core.Database.MySql.instance.ExistUser(userName);
        }


        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "返回dataTable")]
        public DataTable GetDataTable(string dbName, string safeSql)
        {
            // A missing database name or query yields null rather than an empty table, so callers
            // must check for null.
            if (String.IsNullOrEmpty(dbName) || String.IsNullOrEmpty(safeSql))
            {
                return null;
            }
            // DBName is set through the type, so it is shared by every caller of SqlManager; it is
            // assigned before Instance is used, and the call then runs under the name set last.
            SqlManager.DBName = dbName;
            return SqlManager.Instance.GetDataTable(safeSql);
        }


        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "返回dataTable")]
        public bool MssqlUserExist(string UserName)
        {
            if (String.IsNullOrEmpty(UserName))
            {
                return false;
            }
            // Login lookups go against master, the SQL Server system database, so the shared name
            // is pinned there; the next GetDataTable or ExecSqlFile call sets its own name again.
            SqlManager.DBName = "master";
            return SqlManager.Instance.MssqlUserExist(UserName);
        }

        /// <summary>
        /// 执行sql文件
        /// </summary>
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "执行sql文件")]
        public bool ExecSqlFile(DatabaseType type, String dbName,String file)
        {
            // Both guards run before the engine is chosen, so an empty name or file gives false
            // for MySql and SQL Server alike.
            if (String.IsNullOrEmpty(dbName) || String.IsNullOrEmpty(file))
            {
                return false;
            }
            // Only MySql takes this branch; every other DatabaseType value falls through to the
            // SqlManager path below.
            if (type == DatabaseType.MySql)
            {
                return Core.Database.MySql.instance.ExecSqlFile(dbName, file);
            }
            SqlManager.DBName = dbName;
            // ExecSqlStr signals failure with -1, so any other count counts as success; for
            // example 0 affected rows gives true and -1 gives false.
            return SqlManager.Instance.ExecSqlStr(file) != -1;
        }

        /// <summary>
        /// 获取mssql的连接情况
        /// </summary>
        [KnightSoapExtension]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [WebMethod(Description = "获取mssql的连接情况")]
        public bool GetSqlConn()
        {
            log4.Info("获取mssql的连接情况");

            // Logged like the other status calls, then the result of SqlConn.ConnSql is returned
            // as the connection state.
            return Core.Database.SqlConn.ConnSql();
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "获取MYSQL的配置信息")]
        public MySqlDBInfo GetMySqlConnectionStr()
        {
            // GetDBInfo is read as a property, so each call returns whatever MysqlHelper currently
            // reports.
            return Core.Database.MysqlHelper.GetDBInfo;
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "获取MSSQL的配置信息")]
        public MsSqlDBInfo GetMsSqlConnectionStr()
        {
            return Core.Database.SqlHelper.GetDBInfo;
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "设置MYSQL的配置信息")]
        public void SetMsSqlConnectionStr(MsSqlDBInfo model)
        {
            // SetMsSqlConnectionStr hands the model to SqlHelper and SetMySqlConnectionStr to
            // MysqlHelper; the method name, not the Description text, tells which engine is set.
            Core.Database.SqlHelper.SetDBInfo(model);
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "设置MSSQL的配置信息")]
        public void SetMySqlConnectionStr(MySqlDBInfo model)
        {
            Core.Database.MysqlHelper.SetDBInfo(model);
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "创建自动备份任务")]
        public bool CreateTask(DBBackupInfo model)
        {
            // CreateTask hands the model to DataBackup, while InsertBackInfo stores a
            // TimingBackupInfo record through a new Backup instance; they take different model
            // types.
            return DataBackup.CreateTask(model);
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "创建自动备份信息")]
        public bool InsertBackInfo(TimingBackupInfo model)
        {
            return new Backup().InsertBackup(model);
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "开启自动备")]
        public void StartBackup()
        {
            // Starts the shared KnightTimer; whether a second call restarts it is up to
            // KnightTimer.
            KnightTimer.Start();
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "调用执行计划备份方法")]
        public void ExecBackup()
        {
            // Invokes the static timer handler directly with null sender and null event arguments,
            // so its work runs inside this request.
            Backup.time_Elapsed(null, null);
        }

        /// <summary>
        /// 获取MyConfig的节点值
        /// </summary>
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "获取MyConfig的节点值")]
        public string GetMyConfigNodeText(string nodeName)
        {
            // Reads the node value through SqlHelper.getAppSetting; GetConfigPath below returns
            // SqlHelper's cfgPath field.
            return Core.Database.SqlHelper.getAppSetting(nodeName);
        }

        /// <summary>
        /// 获取MyConfig的文件夹路径
        /// </summary>
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "获取MyConfig的文件夹路径")]
        public string GetConfigPath()
        {
            return Core.Database.SqlHelper.cfgPath;
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "生成xml(创建数据库)")]
        public bool CreXmlDoc(DatabaseType type, string dbName, string dbUser, string dbPwd)
        {
            // Passes the database type and credentials to xmlDoc.CreXmlDoc and returns its result.
            return xmlDoc.CreXmlDoc(type, dbName, dbUser, dbPwd);
        }


        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = " 初始化mssql数据库服务器，创建备份和恢复的存储过程")]
        public bool MssqlInitDb()
        {
           return Core.Database.SqlHelper.initDb();
        }

        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = " 初始化mysql数据库服务器，创建备份和恢复的存储过程")]
        public bool MysqlIniDb()
        {
            return Core.Database.MysqlHelper.IniDb();
        }

        /// <summary>
        /// 添加ftp用户
        /// </summary>
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "添加ftp用户")]
        public bool AddFTPUser(string ftpUser, string ftpPwd, int DiskQuota, string documentroot)
        {
            // DiskQuota and documentroot go to FtpManager unchanged; no checks are made here.
            return FtpManager.Instance.AddFTPUser(ftpUser, ftpPwd, DiskQuota, documentroot);
        }


        #region 备份功能


        [WebMethod(Description = "获取自动备份列表")]
        [KnightSoapExtension]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        public List<TimingBackupInfo> GetBackupList()
        {
            // Each backup method creates its own KnightConfig, so no configuration state is kept
            // on DbService between requests.
            return new KnightConfig().GetBackUpList();
        }

        [WebMethod(Description = "根据Id更新IsBackup字段为2")]
        [KnightSoapExtension]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        public bool UpdateBackupIsBakup(int id)
        {
            return new KnightConfig().UpdateBackupIsBakup(id);
        }


        /// <summary>
        /// 根据Id更新状态
        /// </summary>
        [WebMethod(Description = "根据Id更新State字段为1")]
        [KnightSoapExtension]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        public bool UpdateBackupState(int id)
        {
            return new KnightConfig().UpdateBackupState(id);
        }

        [WebMethod(Description = "根据Id更新Model类")]
        [KnightSoapExtension]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        public bool UpdateBackupModel(TimingBackupInfo model)
        {
            return new KnightConfig().UpdateBackupInfo(model);
        }

        [WebMethod(Description = "根据Id删除备份类")]
        [KnightSoapExtension]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        public bool DeleteBackup(int id)
        {
            return new KnightConfig().DeleteBackup(id);
        }

        [WebMethod(Description = "获取备份文件")]
        [KnightSoapExtension]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        public List<TimingBackupInfo> GetBackupInfo(int id)
        {
            var d = new KnightConfig();
            if (String.IsNullOrEmpty(id.ToString()))
            {
                return null;
            }
            // Returns a list from GetSingleInfo, while GetSingle below returns one
            // TimingBackupInfo for the same id.
            return d.GetSingleInfo(id);
        }

        [WebMethod(Description = "获取单个备份文件信息")]
        [KnightSoapExtension]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        public TimingBackupInfo GetSingle(int id)
        {
            return new KnightConfig().GetSingle(id);
        }


        /// <summary>
        /// 修改数据库管理员的密码
        /// </summary>
        public bool ModifyDBPassword(DatabaseType type, string userName, string password)
        {
            // Without a WebMethod attribute this public method is not exposed as a SOAP operation;
            // it can only be called from code holding a DbService instance.
            var state = DataBaseController.GetInstance(type).ModifyDBPassword(userName, password);
            // The stored configuration changes only after a successful password change on MySql
            // for the exact, case-sensitive name "root"; for example "Root" or a failed change
            // leaves the configuration untouched.
            if (state && type == DatabaseType.MySql && "root".Equals(userName))
            {
                new KnightConfig().UpdateConfigDBUserName("MySQL", userName, password);
            }
            return state;
        }

        public IList<TimingBackupInfo> GetLocalBackupList()
        {
            // Like ModifyDBPassword this is not a web method; it uses the four-argument
            // GetBackUpList overload, unlike the parameterless call in GetBackupList.
            return new KnightConfig().GetBackUpList(-1, 2, -1, 1);
        }
        #endregion


        #region  双机备份功能

        /// <summary>
        /// 插入一条数据
        /// </summary>
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "创建双机备份任务信息")]
        public bool InsertMutualBack(MutualBackupInfo model)
        {
            // InsertMutualBack and InsterBackManger both call KnightConfig.InsertMutualBack, so
            // the two operations store records the same way.
            return new KnightConfig().InsertMutualBack(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        [KnightSoapExtension]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [WebMethod(Description = "根据ID删除双机备份任务")]
        public bool DeleteMutualBackup(int id)
        {
            return new KnightConfig().DeleteMutualBackup(id);
        }

        /// <summary>
        /// 更新state值
        /// </summary>
        [WebMethod(Description = "根据ID更新state字段")]
        [KnightSoapExtension]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        public bool UpdateState(int id, int state)
        {
            // The state value is passed as given, so which values are accepted is decided by
            // KnightConfig.
            return new KnightConfig().UpdateState(id, state);
        }

        /// <summary>
        /// 更新上次完成时间值
        /// </summary>
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "根据ID更新上次完成时间字段")]
        public bool UpdateUploadTime(int id, string datetime)
        {
            // The completion time arrives as a string and is forwarded unparsed to
            // KnightConfig.UpdateUploadTime.
            return new KnightConfig().UpdateUploadTime(id, datetime);
        }

        /// <summary>
        /// 插入一条数据
        /// </summary>
        [KnightSoapExtension]
        [WebMethod(Description = "双机备份信息插入数据库")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        public bool InsterBackManger(MutualBackupInfo info)
        {
            return new KnightConfig().InsertMutualBack(info);
        }

        /// <summary>
        /// 获取所有的信息
        /// </summary>
        [WebMethod(Description = "双机备份信息查询")]
        [KnightSoapExtension]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        public List<MutualBackupInfo> GetBackTb(int states, bool isBack)
        {
            // Both filters, states and isBack, are applied inside KnightConfig.GetBackTable; this
            // method only returns its list.
            return new KnightConfig().GetBackTable(states, isBack);
        }

        /// <summary>
        /// 获取最大Id值
        /// </summary>
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        [WebMethod(Description = "获取最新一条数据ID")]
        public int GetMaxId()
        {
            // Returns KnightConfig's maximum id, which per the description is the id of the latest
            // mutual-backup record.
            return new KnightConfig().GetMaxId();
        }
        #endregion
    }
}
