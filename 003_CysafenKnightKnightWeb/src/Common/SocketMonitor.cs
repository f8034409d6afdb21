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
        public IList<SocketsMonitor> GetMonitorInfo(int ss)
        {
            IList<SocketsMonitor> relist_ss = new List<SocketsMonitor>();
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
            string str = pro.StandardOutput.ReadToEnd();
            pro.WaitForExit();
            pro.Close();

            string s3 = str.Replace("\r\n", "|");
            string[] tcpArr = s3.Split('|');
            try
            {
                if (tcpArr.Length > 0)
                {
                    foreach (string item in tcpArr)
                    {
                        SocketsMonitor line = new SocketsMonitor();
                        string ss1 = "[0-9]*\\.[0-9]*\\.[0-9]*\\.[0-9]*:[0-9]*";
                        if (Regex.IsMatch(item, ss1))
                        {
                            //剔除没有意义的行,UDP报文
                            int matchCount = Regex.Matches(item, ss1).Count;
                            if (matchCount > 1)
                            {
                                //取第一个匹配项
                                Match m1 = Regex.Matches(item, ss1)[0];
                                string tmp3 = m1.Groups[0].ToString();
                                int prot = int.Parse(tmp3.Split(':')[1]);
                                string aip = tmp3.Split(':')[0];

                                //取第二个匹配项
                                Match m4 = Regex.Matches(item, ss1)[1];
                                string tmp4 = m4.Groups[0].ToString();
                                int prot1 = int.Parse(tmp4.Split(':')[1]);
                                string bip = tmp4.Split(':')[0];
                                //如果A端口是监听的端口
                                if (prot == ss)
                                {
                                    //检测到的IP地址
                                    line._AIP = aip;
                                    //监听端口
                                    line._APort = prot;
                                    //访问的IP
                                    line._BIP = bip;
                                    //用户所使用的端口
                                    line._BPort = prot1;
                                    relist_ss.Add(line);
                                }
                            }
                        }
                    }
                }
                return relist_ss;
            }
            catch
            {
                return null;
            }
        }
    }
}
