/*
 * Manages the IPsec black and white lists by running netsh ipsec static commands and reading their
 * text output. The black list is filterlist blackFilterList under policy myBlackPolicy, and the
 * white list is whiteFilterList under myWhitePolicy; usedPolicy assigns one policy and unassigns
 * the other. Every command goes through IpsecStatic, which reports success as a zero result from
 * Downloads.Run and returns the output either way. ReloadFilterList parses that output back into
 * IpsecFilter objects.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Cysafen.Knight.Core.Common.Utility.IPsec;

namespace Cysafen.Knight.WebServicesHelp
{
    public partial class IS
    {
        /// <summary>
        /// 读取白名单(whiteFilterList)或黑名单(blackFilterList)的筛选器
        /// </summary>
        public List<IpsecFilter> ReloadFilterList(bool isBlack)
        {
            string list = isBlack ? "blackFilterList" : "whiteFilterList";
            bool ok;
            string output = IpsecStatic("show filterlist name=" + list + " level=verbose", out ok);
            List<IpsecFilter> filters = new List<IpsecFilter>();
            // Parsing starts at the Filter(s) heading. A failed command, or output without that
            // heading, gives an empty list.
            int start = output.IndexOf("Filter(s)");
            if (!ok || start < 0)
            {
                return filters;
            }
            IpsecFilter f = null;
            foreach (string line in output.Substring(start).Split('\n'))
            {
                // The line is split at its first colon, so values that contain colons stay whole;
                // lines with no colon are skipped.
                int i = line.IndexOf(':');
                if (i < 0)
                {
                    continue;
                }
                string value = line.Substring(i + 1).Trim();
                // Keys not listed below are ignored. Each listed key sets a field on the filter
                // opened by the most recent Description line, so fields after a new Description
                // never reach the previous filter.
                switch (line.Substring(0, i).Trim())
                {
                    case "Description":   // 每个筛选器以描述开始
                        // OwnerFilterList is set to the list that was read, so these objects can
                        // be passed back to AddFilter unchanged.
                        f = new IpsecFilter { FilterDescription = value, OwnerFilterList = list };
                        filters.Add(f);
                        break;
                    case "Mirrored": f.Mirrored = value; break;
                    case "Source IP Address": f.SrcAddr = value; break;
                    case "Destination IP Address": f.DstAddr = value; break;
                    case "Protocol": f.Protocol = value; break;
                    case "Source Port": f.Srcport = value; break;
                    case "Destination Port": f.Dstport = value; break;
                }
            }
            return filters;
        }

        /// <summary>
        /// 黑名单(myBlackPolicy)或白名单(myWhitePolicy)策略是否已指派
        /// </summary>
        public bool PolicyIsActivated(bool isBlack)
        {
            bool ok;
            string output = IpsecStatic("show policy name=" + (isBlack ? "myBlackPolicy" : "myWhitePolicy") + " level=verbose", out ok);
            // Needs both a successful command and an Assigned : YES line, with any spacing allowed
            // around the colon.
            return ok && Regex.IsMatch(output, @"Assigned\s*:\s*YES");
        }

        /// <summary>
        /// 指派黑名单("b")或白名单("w")策略并停用另一个, 返回提示信息
        /// </summary>
        public string usedPolicy(string type)
        {
            // Any value other than "b" selects the white list.
            bool black = type == "b";
            // The other policy is unassigned first and its result is ignored; only the assign
            // result shapes the message. For example, "b" with success gives 黑名单指派成功.
            this.StopPolicy(black ? "myWhitePolicy" : "myBlackPolicy");
            bool ok;
            IpsecStatic("set policy name=" + (black ? "myBlackPolicy" : "myWhitePolicy") + " assign=y", out ok);
            return (black ? "黑名单" : "白名单") + (ok ? "指派成功" : "指派失败");
        }

        public bool StopPolicy(string policyName)
        {
            bool ok;
            IpsecStatic("set policy name=" + policyName + " assign=n", out ok);
            return ok;
        }

        public bool AddFilter(IpsecFilter filter)
        {
            bool ok;
            // Only the description is quoted; every other value goes into the command line as
            // given.
            IpsecStatic(string.Format("add filter filterlist={0} srcaddr={1} dstaddr={2} description=\"{3}\" protocol={4} mirrored={5} srcport={6} dstport={7}",
                filter.OwnerFilterList, filter.SrcAddr, filter.DstAddr, filter.FilterDescription, filter.Protocol, filter.Mirrored, filter.Srcport, filter.Dstport), out ok);
            return ok;
        }

        public bool DeleteFilter(string filterList, string srcAddr, string dstPort, string dstAddr)
        {
            bool ok;
            // The parameter order differs from the argument order: dstPort is the third parameter
            // but the last value in the command.
            IpsecStatic(string.Format("delete filter filterlist={0} srcaddr={1} dstaddr={2} dstport={3}", filterList, srcAddr, dstAddr, dstPort), out ok);
            return ok;
        }

        /// <summary>
        /// 运行 netsh ipsec static ..., 返回其输出; ok 为 netsh 是否成功
        /// </summary>
        private static string IpsecStatic(string args, out bool ok)
        {
            string output;
            // Output is returned whether or not the command succeeded.
            ok = Core.ResourcesCenter.Downloads.Run("netsh", "ipsec static " + args, out output) == 0;
            return output;
        }
    }
}
