/*
 * One service row filled by OsSvrList from the output of sc query and sc qc.
 */
namespace Cysafen.Knight.Entity
{
    public class ServiceInfo
    {
        public string ServiceName { get; set; }
        public string DisplayName { get; set; }
        public string StartType { get; set; }
        public string State { get; set; }
    }
}
