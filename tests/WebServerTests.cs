/*
 * Tests web server pages against Nginx with PHP and Apache with Serv-U. The Servers class installs
 * these once for the whole test class and uninstalls them when it is disposed. The IIS tests copy
 * applicationHost.config first and write it back in finally, so one test's edits do not reach the
 * next. Other tests check the files the pages write under runtime/websrv-test, such as
 * ServUDaemon.ini and php.ini.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using Xunit;

namespace Knight.Tests
{
    /// <summary>
    /// xUnit creates one Servers instance before the first test of this class and disposes it after
    /// the last.
    /// </summary>
    public class WebServerTests : IClassFixture<WebServerTests.Servers>
    {
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
        /// <summary>
        /// The install directory shared by the Servers class and the tests.
        /// </summary>
        private static readonly string Dir = Path.Combine(Root, "runtime", "websrv-test");
        private static readonly string IisConfig = Path.Combine(Root, "runtime", "iis", "config", "applicationHost.config");

        /// <summary>Nginx with PHP (port 52281) and Apache with Serv-U (52283), installed through Software.ashx for these tests.</summary>
        public class Servers : IDisposable
        {
            public Servers()
            {
                using (Panel p = Panel.LoggedIn())
                {
                    // An assertion failing here, in the constructor, fails every test of the
                    // class.
                    Assert.Equal("complete", p.Get("/Ashx/Software.ashx?srv=nginx&opr=install&sftname=nginx,php&port=52281&path=" + Uri.EscapeDataString(Dir)));
                    Assert.Equal("complete", p.Get("/Ashx/Software.ashx?srv=apache&opr=install&sftname=apache,servu&port=52283&path=" + Uri.EscapeDataString(Dir)));
                }
            }

            public void Dispose()
            {
                using (Panel p = Panel.LoggedIn())
                {
                    // The answers are not checked; only php and servu are named, together with
                    // uninstallsrv=true.
                    p.Get("/Ashx/Software.ashx?srv=nginx&opr=uninstall&sftname=php&uninstallsrv=true");
                    p.Get("/Ashx/Software.ashx?srv=apache&opr=uninstall&sftname=servu&uninstallsrv=true");
                }
            }
        }

        [Fact]
        public void IisSettingShowsDefaultDocumentsAndSavesAChangedList()
        {
            string saved = File.ReadAllText(IisConfig);
            try
            {
                using (Panel p = Panel.LoggedIn())
                {
                    Assert.Contains("<option value=\"iisstart.htm\">", p.Get("/ServerBuild/IisSetting.aspx"));
                    // hiddenDefDoc carries the new space-separated default documents; replacing
                    // the list must drop iisstart.htm.
                    Assert.Contains("修改成功", p.PostBack("/ServerBuild/IisSetting.aspx", "hiddenDefDoc=" + Uri.EscapeDataString("index.php default.aspx") + "&btnSet=1"));
                    string page = p.Get("/ServerBuild/IisSetting.aspx");
                    Assert.Contains("<option value=\"index.php\">", page);
                    Assert.DoesNotContain("iisstart.htm", page);
                }
            }
            finally
            {
                File.WriteAllText(IisConfig, saved);
            }
        }

        [Fact]
        public void NginxPortChangeIsRefusedOnATakenPortAndAppliedOnAFreeOne()
        {
            using (Panel p = Panel.LoggedIn())
            {
                // The panel itself listens on Panel.Root's port, so moving nginx there must be
                // refused.
                Assert.Contains("端口被占用", p.PostBack("/ServerBuild/Nginx.aspx", "txtPort=" + new Uri(Panel.Root).Port + "&hiddenDefDoc=index.html&btnSet=1"));
                // After this succeeds, nginx keeps port 52282 rather than 52281 for the rest of
                // the class.
                Assert.Contains("修改成功", p.PostBack("/ServerBuild/Nginx.aspx", "txtPort=52282&hiddenDefDoc=" + Uri.EscapeDataString("index.html index.php") + "&btnSet=1"));
                Assert.Contains("Welcome to nginx", new WebClient { Proxy = null }.DownloadString("http://127.0.0.1:52282/"));
                Assert.Contains("value=\"52282\"", p.Get("/ServerBuild/Nginx.aspx"));
            }
        }

        [Fact]
        public void SiteSettingsSaveAChangedDomainListThatSiteListShows()
        {
            string saved = File.ReadAllText(IisConfig);
            try
            {
                using (Panel p = Panel.LoggedIn())
                {
                    Assert.Contains("Default Web Site", p.Get("/SiteManager/SiteList.aspx?type=IIS"));
                    const string view = "/SiteManager/View.aspx?opertype=set&sitename=Default+Web+Site";
                    Assert.Contains("name=\"lbDefDoc\"", p.PostBack(view, "btnDown.x=1&btnDown.y=1"));  // no document selected: nothing moves
                    p.PostBack(view, "txtDomain=www.knight.example&btnSet=1");
                    // The domains are listed space-separated, after localhost.
                    Assert.Contains("<td>localhost www.knight.example</td>", p.Get("/SiteManager/SiteList.aspx"));
                }
            }
            finally
            {
                File.WriteAllText(IisConfig, saved);
            }
        }

        [Fact]
        public void FtpInfoAddsAUserToServUOnce()
        {
            using (Panel p = Panel.LoggedIn())
            {
                p.Get("/SiteManager/SiteList.aspx?type=Apache");  // the site's server, as SiteList's link opens FTPinfo
                // operType is escaped because its value is non-ASCII.
                string page = "/SiteManager/FTPinfo.aspx?operType=" + Uri.EscapeDataString("添加") + "&sitename=sample";
                Assert.Contains("添加成功", p.PostBack(page, "txtuser=knight&txtpwd=secret&txtSize=50&btnSet=1"));
                string ini = File.ReadAllText(Path.Combine(Dir, "servu", "ServUDaemon.ini"));
                Assert.Contains("User1=knight|1|0", ini);
                Assert.Contains("[USER=knight|1]", ini);
                Assert.Contains("HomeDir=" + Path.Combine(Dir, "apache", "htdocs"), ini);
                // 50 MB becomes 50 × 1024 × 1024 = 52428800 bytes.
                Assert.Contains("DiskQuota=1|52428800|0", ini);
                // A second add with the same user name must fail, even with a different password.
                Assert.Contains("添加失败", p.PostBack(page, "txtuser=knight&txtpwd=other&txtSize=50&btnSet=1"));
            }
        }

        [Fact]
        public void PhpSettingSavesPhpIni()
        {
            string ini = Path.Combine(Dir, "php", "php.ini");
            using (Panel p = Panel.LoggedIn())
            {
                // the text as a browser shows it: the newline after the start tag dropped
                string shown = WebUtility.HtmlDecode(Regex.Match(p.Get("/ServerBuild/PhpSetting.aspx?type=Nginx"), "<textarea[^>]*>\r?\n([^<]*)</textarea>").Groups[1].Value);
                // The text in the textarea must equal the file exactly.
                Assert.Equal(File.ReadAllText(ini), shown);
                // The added line contains < and quotes to check that they survive the round trip,
                // and it starts with ; so PHP reads it as a comment.
                string edited = shown.Replace("128M", "256M") + ";error_prepend_string = \"<span style='color: #ff0000'>\"\n";
                Assert.Contains("保存成功", p.PostBack("/ServerBuild/PhpSetting.aspx?type=Nginx", "txtIni=" + Uri.EscapeDataString(edited) + "&btnSave=1"));
                Assert.Equal(edited, File.ReadAllText(ini));
            }
        }

        [Fact]
        public void FolderTreeListsSubfolders()
        {
            string dir = Path.Combine(Path.GetTempPath(), "knight-tree");
            // The quotes in the folder name check that the node text is escaped in JSON;
            // CreateDirectory succeeds again when the folder already exists.
            Directory.CreateDirectory(Path.Combine(dir, "say \"hi\""));
            using (Panel p = Panel.LoggedIn())
            {
                object[] nodes = (object[])new JavaScriptSerializer().DeserializeObject(p.Get("/SiteManager/Default.aspx?path=" + Uri.EscapeDataString(dir)));
                // Single requires exactly one subfolder, whose text must match the name including
                // its quotes.
                Assert.Equal("say \"hi\"", ((Dictionary<string, object>)nodes.Single())["text"]);
            }
        }

        [Fact]
        public void SiteMonitorListsTheSitesOfEachServer()
        {
            string xml = new Panel().Post("/ClientBackup/SiteMonitor.aspx", "ty=" + BackupTests.Ty("admin:knight"));
            Assert.Contains("<Status>true</Status>", xml);
            // The answer must hold exactly three <SiteServer> elements.
            Assert.Equal(3, Regex.Matches(xml, "<SiteServer>").Count);
        }
    }
}
