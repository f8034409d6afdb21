/*
 * Exercises the MySQL pages and DbService's MySQL methods through a logged-in Panel, using IS,
 * SqlHelper and MysqlManager directly to set up and check state. Each test instance takes a
 * database name from the clock. The constructor and Dispose both save the root/knight connection
 * on port 3306, so every test starts from the same connection. Dispose drops the database, its _a
 * copy and its user, and removes the backup folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Cysafen.Knight.Core;
using Cysafen.Knight.Core.Database;
using Cysafen.Knight.WebServicesHelp;
using Xunit;

namespace Knight.Tests
{
    /// <summary>
    /// The MySQL pages and DbService's MySQL methods, on the MariaDB that the start runs as service "MySQL" (root / knight).
    /// </summary>
    public class MySqlTests : IDisposable
    {
        private const string Cfg = "/DatabaseManager/MysqlConfig.aspx", Create = "/DatabaseManager/MysqlCreate.aspx",
            Backup = "/DatabaseManager/MysqlBackup.aspx", Setting = "/ServerBuild/MysqlSetting.aspx";
        private readonly IS _Is = new IS();
        /// <summary>
        /// knt_ plus hours, minutes, seconds and milliseconds, 13 characters; the name is also used
        /// for the site and the MySQL user.
        /// </summary>
        private readonly string _Db = "knt_" + DateTime.Now.ToString("HHmmssfff");
        private readonly string _Dir;

        public MySqlTests()
        {
            // The backup folder is named after the database and sits under the temp directory.
            _Dir = Path.Combine(Path.GetTempPath(), _Db);
            Assert.True(_Is.MySqlConfig("127.0.0.1", "root", "knight", 3306, "本机"));
        }

        public void Dispose()
        {
            _Is.MySqlConfig("127.0.0.1", "root", "knight", 3306, "本机");
            // IF EXISTS lets Dispose run after any test, whether or not that test created these.
            foreach (string sql in new[] { "DROP DATABASE IF EXISTS `{0}`", "DROP DATABASE IF EXISTS `{0}_a`", "DROP USER IF EXISTS '{0}'@'%'" })
            {
                _Is.ExecNonQuery(DatabaseType.MySql, string.Format(sql, _Db));
            }
            if (Directory.Exists(_Dir))
            {
                Directory.Delete(_Dir, true);
            }
        }

        [Fact]
        public void ConfigSavesTheConnection()
        {
            using (Panel p = Panel.LoggedIn())
            {
                // A successful connect saves the nickname as MySqlNick.
                Assert.Contains("MySql链接成功", p.PostBack(Cfg, "txtServer=127.0.0.1&txtPort=3306&txtUserName=root&txtUsePwd=knight&txtNick=test&btnConnect=1"));
                Assert.Equal("test", SqlHelper.getAppSetting("MySqlNick"));
            }
        }

        [Fact]
        public void ConfigRefusesBadFieldsAndAWrongPassword()
        {
            using (Panel p = Panel.LoggedIn())
            {
                // All five field errors are reported together, each ending in a semicolon, in
                // field order.
                Assert.Contains("端口输入不正确;请填写服务器信息;请填写用户名;请填写密码;请填写链接名称;",
                    p.PostBack(Cfg, "txtServer=&txtPort=33x&txtUserName=&txtUsePwd=&txtNick=&btnConnect=1"));
                Assert.Contains("链接失败", p.PostBack(Cfg, "txtServer=127.0.0.1&txtPort=3306&txtUserName=root&txtUsePwd=wrong&txtNick=x&btnConnect=1"));
                // A failed connection leaves the saved password as it was.
                Assert.Equal("knight", SqlHelper.getAppSetting("MySqlPwd"));
            }
        }

        [Fact]
        public void PagesAskForTheConnectionUntilItIsSaved()
        {
            // Clearing the saved server makes the pages treat the connection as unsaved; Dispose
            // saves it again.
            SqlHelper.setAppSettings("MySqlServer", "");
            using (Panel p = Panel.LoggedIn())
            using (HttpWebResponse resp = p.Send("/DatabaseManager/MysqlIndex.aspx"))
            {
                Assert.Contains("MysqlConfig.aspx", WebUtility.UrlDecode(resp.Headers["Location"]));
                // Location is resolved against the response URI in case it is relative.
                Assert.Contains("<a href='MysqlConfig.aspx'>链接</a>", p.Get(new Uri(resp.ResponseUri, resp.Headers["Location"]).PathAndQuery));
            }
        }

        [Fact]
        public void CreatedDatabaseIsListedWithItsUsers()
        {
            using (Panel p = Panel.LoggedIn())
            {
                // An empty size is refused before anything is created.
                Assert.Contains("大小输入不正确", p.PostBack(Create, "txtDBName=" + _Db + "&txtDBSize=&txtDBLogSize=3&btnCreate=1"));
                Assert.Contains("创建数据库成功", p.PostBack(Create, "txtDBName=" + _Db + "&txtDBSize=10&txtDBLogSize=3&btnCreate=1"));
                string index = p.Get("/DatabaseManager/MysqlIndex.aspx");
                // Finds the postback target of the link whose text is the new database; in the
                // HTML the quotes around the arguments are written as &#39;.
                string target = Regex.Match(index, @"__doPostBack\(&#39;([^&]+)&#39;,&#39;&#39;\)"">" + _Db + "<").Groups[1].Value;
                string r = p.PostBack("/DatabaseManager/MysqlIndex.aspx", "__EVENTTARGET=" + target + "&__EVENTARGUMENT=");
                // Right after creation, root alone appears in the user list.
                Assert.Contains("<legend>能操作" + _Db + "数据库的用户</legend><ul><li>root</li></ul>", r);
            }
        }

        [Fact]
        public void BackupIsASqlFileThatAttachesAsANewDatabase()
        {
            _Is.DataBaseCrt(DatabaseType.MySql, _Db, 10, "", 3);
            _Is.ExecNonQuery(DatabaseType.MySql, "CREATE TABLE `" + _Db + "`.t1 (id INT, name VARCHAR(20))");
            _Is.ExecNonQuery(DatabaseType.MySql, "INSERT INTO `" + _Db + "`.t1 VALUES (1, 'a;b')");
            using (Panel p = Panel.LoggedIn())
            {
                Assert.Contains("备份成功", p.PostBack(Backup, "ddlDatabase=" + _Db + "&txtPath=" + Uri.EscapeDataString(_Dir) + "&btnBackup=1"));
                // Backup writes one file named after the database plus a suffix; Single fails if
                // there are none or several.
                string file = Directory.GetFiles(_Dir, _Db + "_*.sql").Single();
                string body = "--knightboundary\r\nContent-Disposition: form-data; name=\"Filedata\"; filename=\"" + Path.GetFileName(file) +
                    "\"\r\nContent-Type: application/octet-stream\r\n\r\n" + File.ReadAllText(file) + "\r\n--knightboundary--\r\n";
                // The dump is uploaded as Filedata, the field the upload page reads.
                using (HttpWebResponse resp = p.Send("/DatabaseManager/uploadify.aspx", "POST", body, "multipart/form-data; boundary=knightboundary"))
                {
                    Assert.Equal(HttpStatusCode.OK, resp.StatusCode);
                }
                using (HttpWebResponse resp = p.Send("/temp/" + Path.GetFileName(file)))
                {
                    Assert.Equal(HttpStatusCode.Forbidden, resp.StatusCode);  // the upload folder is not served
                }
                Assert.Contains("附加数据成功", p.PostBack(Create, "txtAddtionalName=" + _Db + "_a&btnAdditional=1"));
                // The copy holds exactly the one table of the original.
                Assert.Equal(new object[] { "t1" }, MysqlManager.Instance.getTableList(_Db + "_a").ToArray());
            }
        }

        [Fact]
        public void SettingChangesTheListeningPort()
        {
            using (Panel p = Panel.LoggedIn())
            {
                try
                {
                    Assert.Contains("修改成功", p.PostBack(Setting, "cbxPort=on&txtPort=3316&cbxPwd=on&txtPwd1=knight&txtPwd2=knight&btnOK=1"));
                    Assert.Contains("value=\"3316\" name=\"txtPort\"", p.Get(Setting));
                    Assert.Equal("3316", SqlHelper.getAppSetting("MySqlPort"));
                    // Opening a socket shows the server now listens on 3316; the constructor
                    // throws if it does not.
                    new TcpClient("127.0.0.1", 3316).Close();
                }
                finally
                {
                    // Puts port 3306 back even if a check above failed.
                    Assert.Contains("修改成功", p.PostBack(Setting, "cbxPort=on&txtPort=3306&btnOK=1"));
                }
                // A non-numeric port is refused.
                Assert.Contains("修改失败", p.PostBack(Setting, "cbxPort=on&txtPort=abc&btnOK=1"));
            }
        }

        [Fact]
        public void SettingChangesRootsPasswordAndTheSavedOne()
        {
            // ModifyDBPassword for MsSql fails here and must leave the saved MySQL password alone.
            Assert.False(new DB().ModifyDBPassword(DatabaseType.MsSql, "root", "knight2"));  // no SQL Server: the saved MySQL password stays
            Assert.Equal("knight", SqlHelper.getAppSetting("MySqlPwd"));
            using (Panel p = Panel.LoggedIn())
            {
                try
                {
                    Assert.Contains("修改成功", p.PostBack(Setting, "cbxPwd=on&txtPwd1=knight2&txtPwd2=knight2&btnOK=1"));
                    Assert.Equal("knight2", SqlHelper.getAppSetting("MySqlPwd"));
                    // The old password no longer connects, so root's password did change on the
                    // server.
                    Assert.False(_Is.MySqlConfig("127.0.0.1", "root", "knight", 3306, "本机"));
                }
                finally
                {
                    // Sets root back to knight for the following tests.
                    _Is.MySQLPwdReSet("knight");
                }
            }
        }

        [Fact]
        public void SettingStopsAndStartsTheService()
        {
            using (Panel p = Panel.LoggedIn())
            {
                // After a stop the page offers the start link, and after a start the stop link, so
                // each reply shows the new state.
                Assert.Contains("__doPostBack(&#39;lbtnStart&#39;", p.PostBack(Setting, "__EVENTTARGET=lbtnStop&__EVENTARGUMENT="));
                Assert.Contains("__doPostBack(&#39;lbtnStop&#39;", p.PostBack(Setting, "__EVENTTARGET=lbtnStart&__EVENTARGUMENT="));
            }
        }

        [Fact]
        public void DatabaseServiceStopsAndStartsMySql()
        {
            using (Panel p = Panel.LoggedIn())
            {
                // The same button toggles the service: the first post stops it and the second
                // starts it.
                Assert.Contains("已停止", p.PostBack("/DatabaseManager/DatabaseService.aspx", "btnMySQL=x"));
                Assert.Contains("已启动", p.PostBack("/DatabaseManager/DatabaseService.aspx", "btnMySQL=x"));
            }
        }

        [Fact]
        public void SiteDatabaseTablesAndUsersOverSoap()
        {
            using (Panel p = Panel.LoggedIn())
            {
                string crt = "<dbType>MySql</dbType><SiteName>" + _Db + "</SiteName><dbName>" + _Db + "</dbName><dbUser>" + _Db + "</dbUser><dbPwd>p4ss</dbPwd>";
                Assert.Contains("<AutoDbCrtResult>true</AutoDbCrtResult>", p.Soap("DbService", "AutoDbCrt", crt, "admin", "knight"));
                Assert.Contains("<GetDbInfoResult>true</GetDbInfoResult>", p.Soap("DbService", "GetDbInfo", "<type>MySql</type><SiteName>" + _Db + "</SiteName>", "admin", "knight"));
                // A second AutoDbCrt for the same site and database returns false.
                Assert.Contains("<AutoDbCrtResult>false</AutoDbCrtResult>", p.Soap("DbService", "AutoDbCrt", crt, "admin", "knight"));
                // GetTempFileName creates an empty file, which is filled with one statement and
                // deleted once ExecSqlFile has run it.
                string sql = Path.GetTempFileName();
                File.WriteAllText(sql, "CREATE TABLE t1 (id INT);");
                Assert.Contains("<ExecSqlFileResult>true</ExecSqlFileResult>", p.Soap("DbService", "ExecSqlFile", "<type>MySql</type><dbName>" + _Db + "</dbName><file>" + sql + "</file>", "admin", "knight"));
                File.Delete(sql);
                Assert.Contains(">t1</anyType>", p.Soap("DbService", "getTableList", "<dbName>" + _Db + "</dbName>", "admin", "knight"));
                string users = p.Soap("DbService", "GetDbUser", "<dbName>" + _Db + "</dbName>", "admin", "knight");
                Assert.Contains(">" + _Db + "</anyType>", users);
                // Both the site's own user and root can use the new database.
                Assert.Contains(">root</anyType>", users);
            }
        }
    }
}
