using System;
using System.Collections;
using System.Data;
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
        public static MsSqlDBInfo GetDBInfo { get { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); } }
        public static void SetDBInfo(MsSqlDBInfo model) { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public static string getAppSetting(string nodeName) { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public static bool initDb() { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
    }
}
