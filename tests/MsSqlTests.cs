/*
 * Checks that the MSSQL pages and DbService's MSSQL methods fail plainly with no SQL Server
 * present: pages redirect to the tips page and connection and creation calls return false. Saving
 * connection settings still writes MyConfig.xml, which that test restores afterwards.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Knight.Tests
{
    /// <summary>
    /// MSSQL: this machine has no MSSQLSERVER service and no SQL Server to reach.
    /// </summary>
    public class MsSqlTests
    {
        private static string Result(string soap, string method)
        {
            // Takes the text of the <methodResult> element from the SOAP reply and HTML-decodes
            // it; a missing element gives an empty string.
            return WebUtility.HtmlDecode(Regex.Match(soap, "<" + method + "Result>(.*?)</" + method + "Result>", RegexOptions.Singleline).Groups[1].Value);
        }

        [Theory]
        [InlineData("Mssqlindex.aspx")]
        [InlineData("MssqlCreate.aspx")]
        [InlineData("MssqlBackup.aspx")]
        [InlineData("MssqlExecute.aspx")]
        public void PageWithoutServiceRedirectsToTips(string page)
        {
            using (Panel p = Panel.LoggedIn())
            using (HttpWebResponse resp = p.Send("/DatabaseManager/" + page))
            {
                Assert.Equal(HttpStatusCode.Found, resp.StatusCode);
                // The tips text is URL-encoded in the Location header, so it is unescaped before
                // the Chinese message is matched.
                string location = Uri.UnescapeDataString(resp.Headers["Location"]);
                Assert.Contains("Tips.aspx?tips=", location);
                Assert.Contains("没有mssql服务", location);
            }
        }

        [Fact]
        public void GetSqlConnIsFalseWithoutServer()
        {
            string r = new Panel().Soap("DbService", "GetSqlConn", "", "admin", "knight");
            Assert.Equal("false", Result(r, "GetSqlConn"));
        }

        [Fact]
        public void ConnectionSettingsAreSavedInMyConfig()
        {
            Panel p = new Panel();
            // GetConfigPath names the folder holding MyConfig.xml; the whole file is kept so that
            // finally can write it back unchanged.
            string file = Path.Combine(Result(p.Soap("DbService", "GetConfigPath", "", "admin", "knight"), "GetConfigPath"), "MyConfig.xml");
            string old = File.ReadAllText(file);
            try
            {
                p.Soap("DbService", "SetMsSqlConnectionStr", "<model><Server>db.test,1433</Server><UserName>sa</UserName><Password>pw</Password></model>", "admin", "knight");
                Assert.Equal("db.test,1433", Result(p.Soap("DbService", "GetMyConfigNodeText", "<nodeName>MsSqlServer</nodeName>", "admin", "knight"), "GetMyConfigNodeText"));
                // The user name is stored in the file as a value attribute.
                Assert.Contains("value=\"sa\"", File.ReadAllText(file));
            }
            finally
            {
                File.WriteAllText(file, old);
            }
        }

        [Fact]
        public void AutoDbCrtFailsWithoutServerAndRecordsNothing()
        {
            Panel p = new Panel();
            // The password contains a quote; creation still fails and GetDbInfo finds no record
            // for the site.
            string args = "<dbType>MsSql</dbType><SiteName>mssqltest</SiteName><dbName>mssqltest</dbName><dbUser>mssqltest</dbUser><dbPwd>Pw1'x</dbPwd>";
            Assert.Equal("false", Result(p.Soap("DbService", "AutoDbCrt", args, "admin", "knight"), "AutoDbCrt"));
            Assert.Equal("false", Result(p.Soap("DbService", "GetDbInfo", "<type>MsSql</type><SiteName>mssqltest</SiteName>", "admin", "knight"), "GetDbInfo"));
        }
    }
}
