/*
 * Lists the network connections whose local port equals a given port by running netstat -a -n and
 * parsing its text output. GetMonitorInfo reads the whole output and splits it into lines. Each
 * matching line becomes a SocketsMonitor holding the local and remote address and port. Any
 * exception while parsing makes the method return null instead of a partial list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.KnightWeb.Common
{
    public class SocketMonitor
    {
        public IList<SocketsMonitor> GetMonitorInfo(int port)
        {
            IList<SocketsMonitor> list = new List<SocketsMonitor>();
            // Deletes monitor.html from the process's current working directory, if it exists,
            // before each run.
            if (File.Exists("monitor.html"))
            {
                File.Delete("monitor.html");
            }
           
            System.Diagnostics.Process pro = new Process();
            pro.StartInfo = new ProcessStartInfo("netstat", "-a -n");
            pro.StartInfo.CreateNoWindow = true;
            pro.StartInfo.UseShellExecute = false;
            pro.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            pro.StartInfo.RedirectStandardOutput = true;
            pro.Start();
            // The output is read to the end before WaitForExit, so netstat cannot block on a full
            // output pipe while this thread waits for it to exit.
            string output = pro.StandardOutput.ReadToEnd();
            pro.WaitForExit();
            pro.Close();

            string oneLine = output.Replace("\r\n", "|");
            string[] tcpArr = oneLine.Split('|');
            try
            {
                if (tcpArr.Length > 0)
                {
                    foreach (string item in tcpArr)
                    {
                        SocketsMonitor line = new SocketsMonitor();
                        // Matches dotted IPv4 address:port text. [0-9]* also accepts empty parts,
                        // and bracketed IPv6 entries do not match.
                        string addressPattern = "[0-9]*\\.[0-9]*\\.[0-9]*\\.[0-9]*:[0-9]*";
                        if (Regex.IsMatch(item, addressPattern))
                        {
                            //剔除没有意义的行,UDP报文
                            int matchCount = Regex.Matches(item, addressPattern).Count;
                            if (matchCount > 1)
                            {
                                //取第一个匹配项
                                Match aMatch = Regex.Matches(item, addressPattern)[0];
                                string aAddress = aMatch.Groups[0].ToString();
                                int aPort = int.Parse(aAddress.Split(':')[1]);
                                string aip = aAddress.Split(':')[0];

                                //取第二个匹配项
                                Match bMatch = Regex.Matches(item, addressPattern)[1];
                                string bAddress = bMatch.Groups[0].ToString();
                                int bPort = int.Parse(bAddress.Split(':')[1]);
                                string bip = bAddress.Split(':')[0];
                                //如果A端口是监听的端口
                                if (aPort == port)
                                {
                                    //检测到的IP地址
                                    line._AIP = aip;
                                    //监听端口
                                    line._APort = aPort;
                                    //访问的IP
                                    line._BIP = bip;
                                    //用户所使用的端口
                                    line._BPort = bPort;
                                    list.Add(line);
                                }
                            }
                        }
                    }
                }
                return list;
            }
            catch
            {
                // A port part that int.Parse rejects, such as an empty one, lands here and
                // discards every line collected so far.
                return null;
            }
        }
    }
}
