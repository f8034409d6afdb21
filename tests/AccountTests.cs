/*
 * Drives the running panel over HTTP through Panel to check the admin account: login, refusal of a
 * wrong password or a second login, a password change, the SOAP administrator header, the reboot
 * action and the periodic report. ChangedPasswordLogsIn puts the default password back in a
 * finally block so the other tests can still log in.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Cysafen.Knight.WebServicesHelp;
using Xunit;

namespace Knight.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// Two directories above the test binaries; the logs the reboot and heartbeat tests read
        /// lie under it.
        /// </summary>
        private static readonly string Runtime = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../runtime");

        [Fact]
        public void DefaultAccountReachesIndex()
        {
            using (Panel p = Panel.LoggedIn())
            {
                Assert.Contains("Welcome.aspx", p.Get("/Index.aspx"));
                Assert.Contains("hello", p.Get("/DatabaseManager/Tips.aspx?tips=hello"));
                // The tips text comes back HTML-encoded, so a < in the query shows as &lt;.
                Assert.Contains("<p>a &lt; b</p>", p.Get("/DatabaseManager/Tips.aspx?tips=a%20%3C%20b"));
                // Without a tips parameter the page shows its abnormal-operation message.
                Assert.Contains("非正常操作", p.Get("/DatabaseManager/Tips.aspx"));
            }
        }

        [Fact]
        public void WrongPasswordAndSecondLoginAreRefused()
        {
            Assert.Contains("帐号或者密码输入错误", new Panel().Post("/Ashx/login.ashx?act=login", "loginId=admin&password=wrong&mac="));
            using (Panel.LoggedIn())
            {
                // While the first session is still open, a login from a fresh Panel is refused as
                // already logged in.
                Assert.Contains("已经登录", new Panel().Post("/Ashx/login.ashx?act=login", "loginId=admin&password=knight&mac="));
            }
        }

        [Fact]
        public void ChangedPasswordLogsIn()
        {
            try
            {
                using (Panel p = Panel.LoggedIn())
                {
                    Assert.Contains("两次密码输入不一致！", p.PostBack("/ModifyPwd.aspx", "txtName=admin&txtPwd1=a1&txtPwd2=b2&btnOK=ok"));
                    Assert.Contains("操作成功", p.PostBack("/ModifyPwd.aspx", "txtName=admin&txtPwd1=new1&txtPwd2=new1&btnOK=ok"));
                }
                // The old password no longer works, so LoggedIn throws.
                Assert.Throws<InvalidOperationException>(() => Panel.LoggedIn());
                Panel.LoggedIn("admin", "new1").Dispose();
            }
            finally
            {
                // Restores the default password even when an assertion above failed.
                new IS().AdminEdit("admin", "knight");
            }
        }

        [Fact]
        public void SoapNeedsAnAdministratorHeader()
        {
            Panel p = new Panel();
            Assert.Contains("没有权限", p.Soap("DbService", "GetMaxId", ""));
            Assert.Contains("<GetMaxIdResult>", p.Soap("DbService", "GetMaxId", "", "admin", "knight"));
            Assert.DoesNotContain("<int", p.Get("/InnerService/DbService.asmx/GetMaxId"));  // no HTTP GET around the header
        }

        [Fact]
        public void RebootIsRecorded()
        {
            string log = Path.Combine(Runtime, "shutdown.log");
            File.Delete(log);
            using (Panel p = Panel.LoggedIn())
            {
                Assert.Equal("sucess", p.Get("/Index.aspx?act=RebootOS"));
            }
            Assert.Contains("shutdown -r -t 0", File.ReadAllText(log));
        }

        [Fact]
        public void HeartbeatReachesVendor()
        {
            // the panel's timer reports once a minute through http_proxy to the download.example stand-in
            string log = Path.Combine(Runtime, "vendor/ComOper.log");
            Func<int> reports = () => File.Exists(log) ? File.ReadAllLines(log).Count(l => l.Contains("act=Report&MAC=")) : 0;
            int before = reports();
            // Polls once a second for at most 75 seconds, a little over one report interval, and
            // stops as soon as a new report line appears.
            for (int i = 0; i < 75 && reports() == before; i++)
            {
                Thread.Sleep(1000);
            }
            Assert.True(reports() > before);
        }
    }
}
