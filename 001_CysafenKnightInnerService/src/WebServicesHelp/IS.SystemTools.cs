/*
 * Gathers host information and changes host settings for the service. It lists Windows services
 * through sc, processes, and installed software from the registry, and it reports live performance
 * samples, fixed-disk usage, the firewall mode through netsh, and Remote Desktop registry values.
 * The monitoring part keeps shared static state: the first MonitorRecord call creates the
 * performance counters and starts a one-second Timer. That Timer's MonitorSample callback appends
 * to per-metric queues of up to 60 values, and all reads and writes of this state happen under
 * monitorLock. Listing services calls SvrStartType once per service, which starts one extra sc
 * process for each service found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;
using Cysafen.Knight.Core.ResourcesCenter;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.WebServicesHelp
{
    public partial class IS
    {
        /// <summary>
        /// Both Remote Desktop paths are under HKEY_LOCAL_MACHINE, and RdpTcpKey is built on
        /// TerminalServerKey.
        /// </summary>
        private const string TerminalServerKey = @"SYSTEM\CurrentControlSet\Control\Terminal Server";
        private const string RdpTcpKey = TerminalServerKey + @"\WinStations\RDP-Tcp";

        #region 服务

        /// <summary>
        /// 系统服务列表: sc query state= all, 启动类型取自 sc qc
        /// </summary>
        public ArrayList OsSvrList()
        {
            ArrayList list = new ArrayList();
            string output;
            Downloads.Run("sc", "query state= all", out output);
            // Holds the entry being filled. It stays null until the first SERVICE_NAME line, so
            // DISPLAY_NAME or STATE lines before that are ignored.
            ServiceInfo info = null;
            foreach (string line in output.Split('\n'))
            {
                // Splitting into at most two parts keeps any later colons inside the value.
                string[] kv = line.Split(new[] { ':' }, 2);
                if (kv.Length < 2)
                {
                    continue;
                }
                string key = kv[0].Trim(), value = kv[1].Trim();
                if (key == "SERVICE_NAME")
                {
                    // StartType costs one sc qc call per service, so a host with 200 services runs
                    // 201 sc processes in total.
                    info = new ServiceInfo { ServiceName = value, StartType = SvrStartType(value) };
                    list.Add(info);
                }
                else if (key == "DISPLAY_NAME" && info != null)
                {
                    info.DisplayName = value;
                }
                else if (key == "STATE" && info != null)
                {
                    // Keeps what follows the first space, so "4  RUNNING" becomes "RUNNING". A
                    // value with no space is kept whole, because IndexOf returns -1 and the
                    // substring starts at 0.
                    info.State = value.Substring(value.IndexOf(' ') + 1).Trim();
                }
            }
            return list;
        }

        public bool OsSvrStart(string name)
        {
            string output;
            // Success means a return value of 0 from Downloads.Sc; the output text is not
            // inspected.
            return Downloads.Sc("start", name, out output) == 0;
        }

        public bool OsSvrStop(string name)
        {
            string output;
            return Downloads.Sc("stop", name, out output) == 0;
        }

        /// <summary>
        /// 服务 service 存在 (sc query) 且其状态含 mark: SERVICE_NAME 为存在, RUNNING 为在运行
        /// </summary>
        private static bool ScQuery(string service, string mark)
        {
            string output;
            // Both conditions must hold: a zero return from sc and the mark in its output. A
            // missing service fails the first one.
            return Downloads.Sc("query", service, out output) == 0 && output.Contains(mark);
        }

        private static string SvrStartType(string name)
        {
            string output;
            Downloads.Sc("qc", name, out output);
            // The first START_TYPE line containing a known word decides. With no match, an empty
            // string is returned.
            foreach (string line in output.Split('\n'))
            {
                if (line.Trim().StartsWith("START_TYPE"))
                {
                    if (line.Contains("AUTO_START"))
                    {
                        return "Automatic";
                    }
                    if (line.Contains("DEMAND_START"))
                    {
                        return "Manual";
                    }
                    if (line.Contains("DISABLED"))
                    {
                        return "Disabled";
                    }
                    if (line.Contains("BOOT_START"))
                    {
                        return "Boot";
                    }
                    if (line.Contains("SYSTEM_START"))
                    {
                        return "System";
                    }
                }
            }
            return "";
        }

        #endregion

        #region 进程

        /// <summary>
        /// 进程列表, MemoryUsed 为工作集 (KB)
        /// </summary>
        public ArrayList ProcList()
        {
            ArrayList list = new ArrayList();
            // Each process is read inside its own try, so a process that exits during the loop is
            // dropped instead of ending the list.
            foreach (Process p in Process.GetProcesses())
            {
                try
                {
                    ProcessInfo info = new ProcessInfo();
                    info.PID = p.Id.ToString();
                    info.ProcessName = p.ProcessName;
                    // Working set bytes are divided by 1024 with integer division; for example,
                    // 5,000,000 bytes gives 4882.
                    info.MemoryUsed = (p.WorkingSet64 / 1024).ToString();
                    // StartTime and MainModule can throw for some processes. SysToolTry turns
                    // those failures into empty strings so the entry is still added.
                    info.StartTime = SysToolTry(() => p.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    info.Description = SysToolTry(() => p.MainModule.FileVersionInfo.FileDescription ?? "");
                    list.Add(info);
                }
                catch (InvalidOperationException)
                {
                    // 进程已退出
                }
            }
            return list;
        }

        public bool ProcKill(int pid)
        {
            try
            {
                // Success means Kill returned without throwing; an unknown pid or a refused kill
                // returns false.
                Process.GetProcessById(pid).Kill();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region 已安装软件

        /// <summary>
        /// 已安装软件: 注册表 Uninstall 下有 DisplayName 的项
        /// </summary>
        public ArrayList OsSoftList()
        {
            ArrayList list = new ArrayList();
            using (RegistryKey uninstall = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
            {
                // A missing Uninstall key yields an empty list.
                if (uninstall == null)
                {
                    return list;
                }
                foreach (string name in uninstall.GetSubKeyNames())
                {
                    using (RegistryKey key = uninstall.OpenSubKey(name))
                    {
                        // Subkeys without DisplayName are skipped. Other values may be missing,
                        // and Convert.ToString turns a null into an empty string.
                        if (key == null || key.GetValue("DisplayName") == null)
                        {
                            continue;
                        }
                        SoftwareInfo info = new SoftwareInfo();
                        info.DisplayName = key.GetValue("DisplayName").ToString();
                        info.Publisher = Convert.ToString(key.GetValue("Publisher"));
                        info.Version = Convert.ToString(key.GetValue("DisplayVersion"));
                        info.Comments = Convert.ToString(key.GetValue("Comments"));
                        DateTime date;
                        // InstallDate must match yyyyMMdd exactly; otherwise the property keeps
                        // the default DateTime value.
                        if (DateTime.TryParseExact(Convert.ToString(key.GetValue("InstallDate")), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                        {
                            info.InstallDate = date;
                        }
                        list.Add(info);
                    }
                }
            }
            return list;
        }

        #endregion

        #region 监控

        // 采样器: 首次使用时启动, 每秒采样一次, 保留最近一分钟
        private static readonly object monitorLock = new object();
        /// <summary>
        /// Keyed by metric name (cpu, memory, virtualmemory, diskread, diskwrite, netsend, netrecv)
        /// and filled only by AddSample.
        /// </summary>
        private static readonly Dictionary<string, Queue<double>> monitorSamples = new Dictionary<string, Queue<double>>();
        /// <summary>
        /// Null until the first MonitorRecord call; that null check triggers the one-time setup.
        /// </summary>
        private static Timer monitorTimer;
        private static PerformanceCounter cpuCounter, diskReadCounter, diskWriteCounter;
        /// <summary>
        /// Byte totals from the previous sample. Each sample reports the difference and then
        /// replaces these totals.
        /// </summary>
        private static long netSent, netRecv;

        /// <summary>
        /// CPU 使用率 (%)
        /// </summary>
        public string CpuUsage()
        {
            // Each public monitor getter only picks a key. They all go through MonitorRecord, so
            // whichever getter is called first starts the sampler.
            return MonitorRecord("cpu");
        }

        /// <summary>
        /// 物理内存使用率 (%)
        /// </summary>
        public string PhyMemoryRecord()
        {
            return MonitorRecord("memory");
        }

        /// <summary>
        /// 虚拟内存使用率 (%)
        /// </summary>
        public string VirtualMemoryRecord()
        {
            return MonitorRecord("virtualmemory");
        }

        /// <summary>
        /// 磁盘读 (KB/s)
        /// </summary>
        public string DiskReadRecord()
        {
            return MonitorRecord("diskread");
        }

        /// <summary>
        /// 磁盘写 (KB/s)
        /// </summary>
        public string DiskWriteRecord()
        {
            return MonitorRecord("diskwrite");
        }

        /// <summary>
        /// 网络发送 (KB/s)
        /// </summary>
        public string NetSentRecord()
        {
            return MonitorRecord("netsend");
        }

        /// <summary>
        /// 网络接收 (KB/s)
        /// </summary>
        public string NetRecvRecord()
        {
            return MonitorRecord("netrecv");
        }

        /// <summary>
        /// 最近一分钟的采样, 逗号分隔
        /// </summary>
        private static string MonitorRecord(string name)
        {
            lock (monitorLock)
            {
                if (monitorTimer == null)
                {
                    // Setup happens under the lock, so concurrent first calls create the counters
                    // and the Timer only once.
                    cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                    diskReadCounter = new PerformanceCounter("PhysicalDisk", "Disk Read Bytes/sec", "_Total");
                    diskWriteCounter = new PerformanceCounter("PhysicalDisk", "Disk Write Bytes/sec", "_Total");
                    // Seeding the network totals here makes the first network sample a delta over
                    // a very short span, close to zero, rather than every byte counted so far.
                    NetBytes(out netSent, out netRecv);
                    // One sample is taken at once so the keys exist before monitorSamples[name] is
                    // read below. The lock is re-entrant, so the nested lock inside MonitorSample
                    // does not block.
                    MonitorSample(null);
                    // The first tick comes after 1000 ms and then every 1000 ms; the static field
                    // keeps the Timer referenced.
                    monitorTimer = new Timer(MonitorSample, null, 1000, 1000);
                }
                List<string> values = new List<string>();
                // A name that has never been sampled throws KeyNotFoundException.
                foreach (double v in monitorSamples[name])
                {
                    // Invariant culture keeps the decimal point a dot, so commas only separate
                    // values; samples 12.34 and 5 give "12.3,5.0".
                    values.Add(v.ToString("0.0", CultureInfo.InvariantCulture));
                }
                return string.Join(",", values.ToArray());
            }
        }

        private static void MonitorSample(object state)
        {
            try
            {
                // ComputerInfo and the network totals are read outside the lock, which keeps the
                // locked section short.
                ComputerInfo ci = new ComputerInfo();
                long sent, recv;
                NetBytes(out sent, out recv);
                lock (monitorLock)
                {
                    // The first NextValue of a rate counter returns 0, so the first cpu and disk
                    // samples are 0. An exception part way through this block keeps the metrics
                    // already added in this tick and skips the rest.
                    AddSample("cpu", cpuCounter.NextValue());
                    // The used share of physical memory: with 8 GB total and 2 GB available, 100.0
                    // * 6 / 8 gives 75.0.
                    AddSample("memory", 100.0 * (ci.TotalPhysicalMemory - ci.AvailablePhysicalMemory) / ci.TotalPhysicalMemory);
                    AddSample("virtualmemory", 100.0 * (ci.TotalVirtualMemory - ci.AvailableVirtualMemory) / ci.TotalVirtualMemory);
                    // Bytes per second divided by 1024 gives KB/s.
                    AddSample("diskread", diskReadCounter.NextValue() / 1024);
                    AddSample("diskwrite", diskWriteCounter.NextValue() / 1024);
                    // Samples come about one second apart, so the byte difference since the last
                    // sample divided by 1024.0 approximates KB/s.
                    AddSample("netsend", (sent - netSent) / 1024.0);
                    AddSample("netrecv", (recv - netRecv) / 1024.0);
                    netSent = sent;
                    netRecv = recv;
                }
            }
            catch (Exception)
            {
                // 一次采样失败不影响下一次
            }
        }

        private static void AddSample(string name, double value)
        {
            Queue<double> samples;
            // A queue is created the first time a name is used; callers already hold monitorLock.
            if (!monitorSamples.TryGetValue(name, out samples))
            {
                samples = new Queue<double>();
                monitorSamples[name] = samples;
            }
            samples.Enqueue(value);
            // The cap is 60: the 61st value pushes out the oldest, so at one sample per second the
            // queue covers the last minute.
            if (samples.Count > 60)
            {
                samples.Dequeue();
            }
        }

        private static void NetBytes(out long sent, out long recv)
        {
            // Sums the IPv4 byte counters of every interface returned, which makes the totals
            // host-wide.
            sent = recv = 0;
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPv4InterfaceStatistics stat = ni.GetIPv4Statistics();
                sent += stat.BytesSent;
                recv += stat.BytesReceived;
            }
        }

        /// <summary>
        /// 各固定磁盘的已用和总量 (GB): [['C:\\',已用,总量],...]
        /// </summary>
        public string GetDiskUsedChart()
        {
            List<string> drives = new List<string>();
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                // Only fixed drives that report ready are listed.
                if (d.DriveType == DriveType.Fixed && d.IsReady)
                {
                    // Backslashes are doubled inside the quoted name, and 1073741824 bytes is one
                    // GB. A 100 GB drive with 40 GB free gives ['C:\\',60.0,100.0].
                    drives.Add(string.Format(CultureInfo.InvariantCulture, "['{0}',{1:0.0},{2:0.0}]", d.Name.Replace("\\", "\\\\"),
                        (d.TotalSize - d.TotalFreeSpace) / 1073741824.0, d.TotalSize / 1073741824.0));
                }
            }
            // With no qualifying drive the result is [].
            return "[" + string.Join(",", drives.ToArray()) + "]";
        }

        #endregion

        #region 防火墙

        /// <summary>
        /// 防火墙是否启用: netsh firewall show opmode 中当前配置的 Operational mode
        /// </summary>
        public bool FirewallEnable()
        {
            string output;
            Downloads.Run("netsh", "firewall show opmode", out output);
            // Without "(current)" in the output, IndexOf gives -1 and Math.Max scans the whole
            // text. Otherwise the scan starts at the current profile, and the first Operational
            // mode line after that decides.
            foreach (string line in output.Substring(Math.Max(0, output.IndexOf("(current)"))).Split('\n'))
            {
                if (line.Trim().StartsWith("Operational mode"))
                {
                    return line.Contains("Enable");
                }
            }
            // Output with no Operational mode line counts as disabled.
            return false;
        }

        public bool FirewallConfig(bool enable)
        {
            string output;
            // Success means a zero return from Downloads.Run.
            return Downloads.Run("netsh", "firewall set opmode mode=" + (enable ? "ENABLE" : "DISABLE"), out output) == 0;
        }

        #endregion

        #region 远程桌面

        public bool RemoteDesktopState()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(TerminalServerKey))
            {
                // A value of 0 means connections are allowed. A missing value converts to 0 and
                // reads as enabled, and a missing key ends in an exception.
                return Convert.ToInt32(key.GetValue("fDenyTSConnections")) == 0;
            }
        }

        public int RemoteDesktopPort()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RdpTcpKey))
            {
                // A missing PortNumber value converts to 0.
                return Convert.ToInt32(key.GetValue("PortNumber"));
            }
        }

        public bool RemoteDesktopConfig(bool enable)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(TerminalServerKey, true))
            {
                // Stored as a DWORD, where 0 allows connections and 1 denies them; the key is
                // opened writable for this.
                key.SetValue("fDenyTSConnections", enable ? 0 : 1, RegistryValueKind.DWord);
                return true;
            }
        }

        public bool RemoteDesktopPortEdt(int port)
        {
            // Only ports 1 to 65535 are accepted. The new port is written to the registry only,
            // and nothing is restarted here.
            if (port < 1 || port > 65535)
            {
                return false;
            }
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RdpTcpKey, true))
            {
                key.SetValue("PortNumber", port, RegistryValueKind.DWord);
                return true;
            }
        }

        #endregion

        /// <summary>
        /// 系统进程 (Idle, System 等) 的启动时间和模块不可读时为空
        /// </summary>
        private static string SysToolTry(Func<string> read)
        {
            // Every exception is caught, so any failure inside read also comes back as an empty
            // string.
            try
            {
                return read();
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
