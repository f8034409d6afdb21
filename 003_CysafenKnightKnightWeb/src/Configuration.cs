/*
 * Reads and writes the service's settings as string values under
 * HKLM\SYSTEM\CurrentControlSet\Services\KnightService, and installs KnightServer.exe as a
 * service. The getters go through GetValue and fall back to a default when the key or value is
 * missing. The setters go through SetValue and report success as a bool. InstallService builds the
 * InstallUtil path for the running framework and runs it through RunExecuteCommand, which waits
 * for the process and returns its standard output.
 */
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System;


namespace Cysafen.Knight.KnightWeb
{
    class Configuration
    {
        /// <summary>
        /// Key name under Services; every value in this class is read from and written to that key.
        /// </summary>
        private const string ServiceName = "KnightService";

        /// <summary>
        /// 获取注册表的值 
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static object GetValue(string key)
        {
            object value = null;
            string keyString = string.Format(@"SYSTEM\CurrentControlSet\Services\{0}", ServiceName);
            // Opened read-only. A missing key and a missing value both give null, which the
            // callers turn into their defaults.
            RegistryKey componentKey = Registry.LocalMachine.OpenSubKey(keyString);
            if (componentKey != null)
            {
                value = componentKey.GetValue(key);
                componentKey.Close();
            }
            return value;
        }

        /// <summary>
        /// 设置注册表的值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool SetValue(string key, string value)
        {
            try
            {
                string keyString = string.Format(@"SYSTEM\CurrentControlSet\Services\{0}", ServiceName);
                // Opened writable and created if absent, and every value is stored as REG_SZ. Any
                // exception, such as missing write rights on HKLM, becomes false instead of
                // propagating.
                RegistryKey componentKey = Registry.LocalMachine.OpenSubKey(keyString, true);
                if (componentKey == null)
                {
                    componentKey = Registry.LocalMachine.CreateSubKey(keyString);
                }
                componentKey.SetValue(key, value, RegistryValueKind.String);
                componentKey.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获取服务端监听端口
        /// </summary>
        public static int GetPortNumber()
        {
            int port = 0;
            object value = GetValue("PortNumber");
            if (value != null)
            {
                // A missing, non-numeric or non-positive value leaves port at 0 or below, which
                // gives the default 52188. Both "abc" and "-5" yield 52188.
                int.TryParse(value.ToString(), out port);
            }
            if (port <= 0)
            {
                return 52188;
            }
            return port;
        }

        /// <summary>
        /// 设置服务端监听端口
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public static bool SetPortNumber(int port)
        {
            // Stored as text, which GetPortNumber parses back; SetPortNumber(0) stores "0", which
            // reads back as 52188.
            return SetValue("PortNumber", port.ToString());
        }

        /// <summary>
        /// 获取允许访问的客户端IP地址
        /// </summary>
        /// <returns></returns>
        public static string GetLimitIP()
        {
            object value = GetValue("LimitIP");
            if (value != null)
            {
                return value.ToString();
            }
            // An absent LimitIP gives an empty string rather than null; GetMAC does the same for
            // LimitMAC.
            return string.Empty;
        }

        /// <summary>
        /// 获取客户端允许访问的MAC地址
        /// </summary>
        /// <returns></returns>
        public static string GetMAC()
        {
            object value = GetValue("LimitMAC");
            if (value != null)
            {
                return value.ToString();
            }
            return string.Empty;
        }

        public static bool SetLimitIP(string ip)
        {
            return SetValue("LimitIP", ip);
        }

        public static bool SetLimitMAC(string mac)
        {
            return SetValue("LimitMAC", mac);
        }

        /// <summary>
        /// 获取网站根目录
        /// </summary>
        /// <returns></returns>
        public static string GetRootPath()
        {
            object value = GetValue("RootPath");
            if (value != null)
            {
                return value.ToString();
            }
            // GetCurrentPath already returns the assembly's folder, so this fallback is that
            // folder's parent: an assembly in C:\app\bin gives C:\app.
            return Path.GetDirectoryName(GetCurrentPath());
        }

        public static bool SetRootPath(string path)
        {
            return SetValue("RootPath", path);
        }

        private static string GetCurrentPath()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// 安装服务
        /// </summary>
        public static void InstallService()
        {
            // The parent of Environment.SystemDirectory is the Windows folder, and
            // Version.ToString(3) gives major.minor.build, so the path points to InstallUtil.exe
            // in the Framework folder of the running CLR version.
            string installUtil = Path.Combine(Path.GetDirectoryName(Environment.SystemDirectory), string.Format(@"Microsoft.Net\Framework\v{0}\InstallUtil.exe", Environment.Version.ToString(3)));
            string serviceExe = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "KnightServer.exe");
            // The service path is quoted so a folder name with spaces stays one argument.
            RunExecuteCommand(installUtil, string.Format("\"{0}\"", serviceExe));
        }

        private static string RunExecuteCommand(string exeFile, string args)
        {
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = exeFile;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.Arguments = args;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

            p.Start();
            // Standard output is read fully before WaitForExit so the child cannot stall on a full
            // pipe; the call blocks until the program exits.
            string result = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            p.Close();

            return result;
        }


    }
}
