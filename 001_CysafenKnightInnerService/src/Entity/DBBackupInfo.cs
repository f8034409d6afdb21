/*
 * Holds one database backup entry: name, database, type codes, run time and backup path.
 */
namespace Cysafen.Knight.Entity
{
    public class DBBackupInfo
    {
        public string Name { get; set; }
        public string DBName { get; set; }
        public int DbType { get; set; }
        public int BackUpType { get; set; }
        public string ExecTime { get; set; }
        public string BackupPath { get; set; }
    }
}
