/*
 * Exercises the panel's resource center end to end. Call wraps Panel.Soap as the admin account and
 * unwraps the method's result element. The download tests start a download and then poll its
 * progress through WaitMsg, keyed by the thread name the start call returns. Other tests check the
 * download settings, Software.ashx installs and uninstalls (verified through the sc program and
 * the file system), and error reporting. Tests that change settings restore the old values in
 * finally blocks, and the failed-install test reads only the log bytes appended after its own
 * request.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Knight.Tests
{
    public class ResourceCenterTests
    {
        /// <summary>
        /// Two directories above the test binary's base directory; the sc program under stubs/bin
        /// and the web project's log file are both located from here.
        /// </summary>
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));

        /// <summary>A web method of ResourcesCenter as administrator; its result text.</summary>
        private static string Call(string method, string args = "")
        {
            string resp = new Panel().Soap("ResourcesCenter", method, args, "admin", "knight");
            // The pattern is greedy and Singleline, so it spans from the first opening result tag
            // to the last closing one, newlines included; for method "GetMsg" it captures
            // everything between <GetMsgResult> and </GetMsgResult>.
            Match m = Regex.Match(resp, "<" + method + "Result>(.*)</" + method + "Result>", RegexOptions.Singleline);
            // The result text arrives HTML-encoded inside the SOAP envelope, so it is decoded;
            // without a result element the whole raw response is returned, so a failing assertion
            // shows the fault text.
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : resp;
        }

        /// <summary>Reads the download's progress until it begins with prefix.</summary>
        private static string WaitMsg(string th, string prefix)
        {
            string msg = "";
            // At most 300 polls of 100 ms, about 30 seconds; the loop ends early once the message
            // starts with prefix, and msg starts empty so at least one poll happens for any
            // non-empty prefix.
            for (int i = 0; i < 300 && !msg.StartsWith(prefix); i++)
            {
                Thread.Sleep(100);
                msg = Call("GetMsg", "<thName>" + th + "</thName>");
            }
            // On timeout this fails with the last message seen.
            Assert.StartsWith(prefix, msg);
            return msg;
        }

        private static string Sc(string args)
        {
            // Only standard output is redirected, so callers can search it for state text such as
            // RUNNING.
            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(Root, "stubs", "bin", "sc"), args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                // ReadToEnd returns only once the process closes its output.
                return p.StandardOutput.ReadToEnd();
            }
        }

        [Fact]
        public void DownloadReportsProgressToTheEnd()
        {
            // StartDownloadSoft answers with the thread name, here the soft id, which later calls
            // pass as thName.
            Assert.Equal("php", Call("StartDownloadSoft", "<softId>php</softId>"));
            string progress = WaitMsg("php", "下载中:");
            string done = WaitMsg("php", "下载完成:");
            string file = Call("GetPathById", "<id>php</id>");
            Assert.Equal("下载完成:" + file, done);
            // The part of the progress message after its first '/' must equal the finished file's
            // size; a message ending in "/4096" needs a 4096-byte file.
            Assert.Equal(progress.Substring(progress.IndexOf('/') + 1), new FileInfo(file).Length.ToString());
        }

        [Fact]
        public void PausedDownloadStandsStillUntilResumed()
        {
            Call("StartDownloadSoft", "<softId>apache</softId>");
            WaitMsg("apache", "下载中:");
            Assert.Equal("true", Call("PauseSoftDownload", "<thName>apache</thName>"));
            string paused = WaitMsg("apache", "已暂停:");
            // After 1.5 s the paused message must be unchanged, showing that no bytes are counted
            // while paused.
            Thread.Sleep(1500);
            Assert.Equal(paused, Call("GetMsg", "<thName>apache</thName>"));
            Assert.Equal("true", Call("ResumeSoftDownload", "<thName>apache</thName>"));
            WaitMsg("apache", "下载完成:");
        }

        [Fact]
        public void DownloadSettingsAreKept()
        {
            // Settings come back as one element whose DefaultPath, IsInstall and IsDelete
            // attributes are read below.
            XElement old = XElement.Parse(Call("GetDownloadSettings"));
            try
            {
                Call("SetDownloadSettings", "<defaultPath>/tmp/knight-downloads</defaultPath><isInstall>true</isInstall><isDelete>false</isDelete>");
                XElement now = XElement.Parse(Call("GetDownloadSettings"));
                Assert.Equal("/tmp/knight-downloads", (string)now.Attribute("DefaultPath"));
                Assert.Equal("true", (string)now.Attribute("IsInstall"));
                Assert.Equal("false", (string)now.Attribute("IsDelete"));
            }
            finally
            {
                // The path is escaped because it is embedded in the SOAP argument XML, where a &
                // or < would break parsing.
                Call("SetDownloadSettings", "<defaultPath>" + SecurityElement.Escape((string)old.Attribute("DefaultPath")) + "</defaultPath><isInstall>" +
                    old.Attribute("IsInstall").Value + "</isInstall><isDelete>" + old.Attribute("IsDelete").Value + "</isDelete>");
            }
        }

        [Fact]
        public void NginxWithPhpInstallsAsServiceAndUninstalls()
        {
            string dir = Path.Combine(Path.GetTempPath(), "knight-softs");
            using (Panel p = Panel.LoggedIn())
            {
                try
                {
                    // Installs nginx together with php into a temp directory, serving on port
                    // 52270; success is the plain answer "complete".
                    Assert.Equal("complete", p.Get("/Ashx/Software.ashx?srv=nginx&opr=install&sftname=nginx,php&path=" + Uri.EscapeDataString(dir) + "&port=52270"));
                    Assert.Contains("RUNNING", Sc("query nginx"));
                    Assert.Contains("Welcome to nginx", new WebClient { Proxy = null }.DownloadString("http://127.0.0.1:52270/"));
                    Assert.True(File.Exists(Path.Combine(dir, "php", "php.ini")));
                    Assert.Contains("btnZendInstall", p.Get("/ServerBuild/NginxInstall.aspx"));  // with nginx and PHP, Zend can be installed
                }
                finally
                {
                    // Only php is named, yet the checks after this require the nginx service and
                    // directory to be gone as well.
                    Assert.Equal("complete", p.Get("/Ashx/Software.ashx?srv=nginx&opr=uninstall&sftname=php&uninstallsrv=true"));
                }
                // FAILED 1060 is what sc query prints for a service that does not exist.
                Assert.Contains("FAILED 1060", Sc("query nginx"));
                Assert.False(Directory.Exists(Path.Combine(dir, "nginx")));
                Assert.False(Directory.Exists(Path.Combine(dir, "php")));
            }
        }

        [Fact]
        public void FtpUserWithoutServUAnswersFalse()
        {
            Assert.Contains("<AddFTPUserResult>false</AddFTPUserResult>", new Panel().Soap("DbService", "AddFTPUser",
                "<ftpUser>knight</ftpUser><ftpPwd>secret</ftpPwd><DiskQuota>50</DiskQuota><documentroot>/tmp</documentroot>", "admin", "knight"));
        }

        [Fact]
        public void FailedInstallAnswersFalseAndIsLogged()
        {
            string log = Path.Combine(Root, "003_CysafenKnightKnightWeb", "src", "log-file.txt");
            // Remembers the log's length, 0 if there is no log yet, so only text appended by this
            // request is examined.
            int before = File.Exists(log) ? File.ReadAllBytes(log).Length : 0;
            using (Panel p = Panel.LoggedIn())
            {
                // An unknown software name makes Software.ashx answer {success:false}.
                Assert.Equal("{success:false}", p.Get("/Ashx/Software.ashx?srv=iis&opr=install&sftname=nosuch&path=/tmp/knight-softs&port=0"));
            }
            byte[] after = File.ReadAllBytes(log);
            // Decodes from byte offset before to the end as UTF-8 and expects the message naming
            // the missing software.
            Assert.Contains("资源中心没有此软件: nosuch", Encoding.UTF8.GetString(after, before, after.Length - before));
        }
    }
}
