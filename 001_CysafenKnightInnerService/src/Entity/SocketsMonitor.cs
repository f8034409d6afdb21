/*
 * Two IP address and port pairs kept as plain properties.
 */
namespace Cysafen.Knight.Entity
{
    public class SocketsMonitor
    {
        public string _AIP { get; set; }
        public int _APort { get; set; }
        public string _BIP { get; set; }
        public int _BPort { get; set; }
    }
}
