/*
 * One installed program read by OsSoftList; InstallDate keeps its default when unparsable.
 */
namespace Cysafen.Knight.Entity
{
    public class SoftwareInfo
    {
        public string DisplayName { get; set; }
        public string Publisher { get; set; }
        public string Version { get; set; }
        public System.DateTime InstallDate { get; set; }
        public string Comments { get; set; }
    }
}
