/*
 * One process row filled by ProcList; every value is text, and MemoryUsed is in KB.
 */
namespace Cysafen.Knight.Entity
{
    public class ProcessInfo
    {
        public string PID { get; set; }
        public string ProcessName { get; set; }
        public string MemoryUsed { get; set; }
        public string StartTime { get; set; }
        public string Description { get; set; }
    }
}
