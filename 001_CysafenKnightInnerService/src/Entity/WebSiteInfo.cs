/*
 * Plain settings of one web site: folders, domain, port, connection and bandwidth limits, .NET
 * version, default document, pool flag and status.
 */
namespace Cysafen.Knight.Entity
{
    public class WebSiteInfo
    {
        public string Name { get; set; }
        public string SiteDir { get; set; }
        public string SiteLogDir { get; set; }
        public string Domain { get; set; }
        public int Port { get; set; }
        public long ConnLimit { get; set; }
        public long BandLimit { get; set; }
        public string NetVer { get; set; }
        public string DefDoc { get; set; }
        public bool IsSingleAppPool { get; set; }
        public bool SiteStatus { get; set; }
    }
}
