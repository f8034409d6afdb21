/*
 * Holds one mutual-backup record. Each property is stored as an XML attribute of the same name;
 * int properties read back as 0 when absent.
 */
namespace Cysafen.Knight.Core.KnightConfig
{
    public class MutualBackupInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string BackupAIP { get; set; }
        public string BackupBIP { get; set; }
        public string BackupTime { get; set; }
        public string ExecTime { get; set; }
        public int State { get; set; }
        public string UploadTime { get; set; }
    }
}
