/*
 * Plain data holder for one IPsec filter: addresses, ports, protocol, description, owning filter
 * list and mirroring flag, all kept as strings.
 */
namespace Cysafen.Knight.Core.Common.Utility.IPsec
{
    /// <summary>
    /// IP安全筛选器
    /// </summary>
    public class IpsecFilter
    {
        public string SrcAddr { get; set; }
        public string DstAddr { get; set; }
        public string Srcport { get; set; }
        public string Dstport { get; set; }
        public string Protocol { get; set; }
        public string FilterDescription { get; set; }
        public string OwnerFilterList { get; set; }
        public string Mirrored { get; set; }
    }
}
