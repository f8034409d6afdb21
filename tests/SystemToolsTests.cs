/*
 * Drives SystemTools.ashx, ServerMonitor.ashx, DiskChart.ashx, the firewall and remote desktop
 * pages, and ClientBackup/ServerMonitor.aspx. It reads their JavaScript-like list text with
 * regular expressions. Toggle tests flip a state twice so the machine ends where it began; State
 * and Click together read a page's state and post back one of its buttons. The registry and socket
 * tests create their own key or connection and remove or close it in finally or using blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Cysafen.Knight.Entity;
using Cysafen.Knight.KnightWeb.Common;
using Microsoft.Win32;
using Xunit;

namespace Knight.Tests
{
    public class SystemToolsTests
    {
        /// <summary>
        /// The operation name is appended directly, e.g. Tools + "killprocess&amp;arrpid=..." gives
        /// opr=killprocess.
        /// </summary>
        private const string Tools = "/Ashx/SystemTools.ashx?opr=";
        // the service the test stops and starts: MySQL, whose mariadbd the sc stand-in really stops and starts
        private const string StopStartService = "MySQL";

        private static string ServiceState(Panel p, string name)
        {
            // Matches the service's record and takes the first 'State' before that record's
            // closing brace; returns "" when the service is not listed.
            return Regex.Match(p.Get(Tools + "services&start=0&limit=1000"), "'ServiceName':'" + name + "',[^}]*'State':'(\\w+)'").Groups[1].Value;
        }

        [Fact]
        public void ServicesListShowsMySqlAndStopStartChangesState()
        {
            using (Panel p = Panel.LoggedIn())
            {
                Assert.Contains("'ServiceName':'MySQL'", p.Get(Tools + "services&start=0&limit=1000"));
                string before = ServiceState(p, StopStartService);
                // Picks the order so the service ends in its starting state: running gives stop
                // then start, any other state gives start then stop.
                string[] ops = before == "running" ? new[] { "stop", "start" } : new[] { "start", "stop" };
                p.Get(Tools + ops[0] + "services&arrsrv=" + StopStartService);
                // The new state must already show in the very next listing.
                Assert.NotEqual(before, ServiceState(p, StopStartService));
                p.Get(Tools + ops[1] + "services&arrsrv=" + StopStartService);
                Assert.Equal(before, ServiceState(p, StopStartService));
            }
        }

        [Fact]
        public void ProcessStartedByTestIsListedAndKilled()
        {
            using (Panel p = Panel.LoggedIn())
            using (Process sleep = Process.Start("sleep", "600"))
            {
                // The PID must be followed directly by the name sleep; limit 100000 keeps every
                // process on one page.
                Assert.Contains("'PID':'" + sleep.Id + "','ProcessName':'sleep'", p.Get(Tools + "processes&start=0&limit=100000"));
                p.Get(Tools + "killprocess&arrpid=" + sleep.Id);
                // Waits up to 10 seconds for the kill to end the process; disposing the Process
                // object does not kill it.
                Assert.True(sleep.WaitForExit(10000));
            }
        }

        [Fact]
        public void ProcessesSortByMemoryUsedDescending()
        {
            using (Panel p = Panel.LoggedIn())
            {
                string list = p.Get(Tools + "processes&start=0&limit=10&sort=MemoryUsed&dir=desc");
                List<int> used = new List<int>();
                foreach (Match m in Regex.Matches(list, "'MemoryUsed':'(\\d+)'"))
                {
                    used.Add(int.Parse(m.Groups[1].Value));
                }
                // Exactly ten rows, so the host needs at least ten processes.
                Assert.Equal(10, used.Count);
                for (int i = 1; i < used.Count; i++)
                {
                    // Non-increasing order, so equal values are allowed; each value must fit an
                    // int.
                    Assert.True(used[i - 1] >= used[i]);
                }
            }
        }

        [Fact]
        public void SoftwareInTheRegistryIsListed()
        {
            // Writing under HKLM needs administrator rights.
            string key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\KnightTestSoft";
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key))
            {
                k.SetValue("DisplayName", "KnightTestSoft");
                k.SetValue("Publisher", "Knight's");
                k.SetValue("DisplayVersion", "1.2.3");
                // The yyyyMMdd date is expected back as 2024-01-02.
                k.SetValue("InstallDate", "20240102");
            }
            try
            {
                using (Panel p = Panel.LoggedIn())
                {
                    Assert.Contains("['KnightTestSoft','Knight\\u0027s','1.2.3','2024-01-02", p.Get(Tools + "softwares"));  // as a string the page's eval reads
                }
            }
            finally
            {
                // Removes the key and its values even when the listing assertion failed.
                Registry.LocalMachine.DeleteSubKeyTree(key);
            }
        }

        [Fact]
        public void MonitorsAnswerNumbersThatChange()
        {
            string[] monitors = { "cpu", "memory", "virtualmemory", "diskread", "diskwrite", "netsend", "netrecv" };
            using (Panel p = Panel.LoggedIn())
            {
                Dictionary<string, string> first = new Dictionary<string, string>();
                foreach (string m in monitors)
                {
                    first[m] = p.Get("/Ashx/ServerMonitor.ashx?monitor=" + m);
                }
                // Three seconds between samples, so the cpu and network counters have time to
                // move.
                Thread.Sleep(3000);
                foreach (string m in monitors)
                {
                    string now = p.Get("/Ashx/ServerMonitor.ashx?monitor=" + m);
                    // Each comma-separated part must parse as an invariant-culture double; a parse
                    // failure throws and fails the test.
                    Assert.All(now.Split(','), v => double.Parse(v, CultureInfo.InvariantCulture));
                    // Only cpu and the net monitors must change; memory and disk values may stay
                    // the same.
                    if (m == "cpu" || m.StartsWith("net"))
                    {
                        Assert.NotEqual(first[m], now);
                    }
                }
                // The chart must begin with a nested array whose first entry is the root '/'
                // followed by two numbers.
                Assert.Matches(@"^\[\['/',[\d.]+,[\d.]+\]", p.Get("/Ashx/DiskChart.ashx"));
            }
        }

        private static string State(string page)
        {
            // Text of the first <b id="state"> element, or "" when there is none.
            return Regex.Match(page, "<b id=\"state\">(.*?)</b>").Groups[1].Value;
        }

        /// <summary>Clicks the page's button (its current text) and returns the state shown afterwards.</summary>
        private static string Click(Panel p, string path, string button)
        {
            // The button's current value is read because the postback must send the button's
            // name=value pair, and that text changes with the state.
            string text = Regex.Match(p.Get(path), "name=\"" + button + "\" value=\"([^\"]*)\"").Groups[1].Value;
            // The value is escaped because it may be non-ASCII.
            p.PostBack(path, button + "=" + Uri.EscapeDataString(text));
            return State(p.Get(path));
        }

        [Fact]
        public void FirewallToggleSticks()
        {
            const string page = "/ServerManager/FirewalManager.aspx";
            using (Panel p = Panel.LoggedIn())
            {
                string before = State(p.Get(page));
                Assert.Contains(before, new[] { "已启用", "未启用" });
                // The first click must change the state and the second must bring it back.
                Assert.NotEqual(before, Click(p, page, "btnOpen"));
                Assert.Equal(before, Click(p, page, "btnOpen"));
            }
        }

        [Fact]
        public void RemoteDesktopToggleAndPortStick()
        {
            const string page = "/ServerManager/RemoteDesktop.aspx";
            using (Panel p = Panel.LoggedIn())
            {
                string shown = p.Get(page);
                // The current port is kept so it can be written back at the end.
                string before = State(shown), port = Regex.Match(shown, "<b id=\"port\">(\\d+)</b>").Groups[1].Value;
                Assert.NotEqual(before, Click(p, page, "btnState"));
                Assert.Equal(before, Click(p, page, "btnState"));

                Assert.Contains("修改成功", p.PostBack(page, "txtPort=13390&btnSave=" + Uri.EscapeDataString("保存")));
                Assert.Contains("<b id=\"port\">13390</b>", p.Get(page));
                // 70000 exceeds the highest TCP port, 65535, so saving must fail.
                Assert.Contains("修改失败", p.PostBack(page, "txtPort=70000&btnSave=" + Uri.EscapeDataString("保存")));
                p.PostBack(page, "txtPort=" + port + "&btnSave=" + Uri.EscapeDataString("保存"));
                Assert.Contains("<b id=\"port\">" + port + "</b>", p.Get(page));
            }
        }

        [Fact]
        public void SocketListShowsConnectionTheTestOpened()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    // Accepting ensures both ends of the connection exist before the socket list
                    // is requested.
                    using (TcpClient accepted = listener.AcceptTcpClient())
                    {
                        int clientPort = ((IPEndPoint)client.Client.LocalEndPoint).Port;
                        string xml = new Panel().Post("/ClientBackup/ServerMonitor.aspx", "ty=" + BackupTests.Ty("admin:knight:" + port));
                        Assert.Contains("<Status>true</Status>", xml);
                        // The A side is the listener's port and the B side is the client's
                        // system-chosen local port.
                        Assert.Contains("<AIP>127.0.0.1</AIP><APort>" + port + "</APort><BIP>127.0.0.1</BIP><BPort>" + clientPort + "</BPort>", xml);
                    }
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void ClientServerMonitorWithoutAccountAnswersFalse()
        {
            // An empty ty value gets this fixed false answer.
            Assert.Equal("<ServerMonitor><Status>false</Status><Desc>Error</Desc></ServerMonitor>", new Panel().Post("/ClientBackup/ServerMonitor.aspx", "ty="));
        }
    }
}
