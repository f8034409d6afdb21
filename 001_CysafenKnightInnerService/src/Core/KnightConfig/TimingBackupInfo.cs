/*
 * Holds one timed-backup record, stored and read by property name as XML attributes. DbType,
 * IsBackUp, State and LocalBackup are the values GetBackUpList filters on.
 */
namespace Cysafen.Knight.Core.KnightConfig
{
    public class TimingBackupInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string DBName { get; set; }
        public string Command { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string ExecTime { get; set; }
        public int LocalBackup { get; set; }
        public int State { get; set; }
        public int DbType { get; set; }
        public int BackUpType { get; set; }
        public int IsBackUp { get; set; }
    }
}
