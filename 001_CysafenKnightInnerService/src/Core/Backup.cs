using System;
using System.Timers;
using Cysafen.Knight.Core.KnightConfig;

namespace Cysafen.Knight.Core
{
    public class Backup
    {
        public bool InsertBackup(TimingBackupInfo model)
        {
            throw new NotImplementedException("Scheduled backups, mutual backups and the backup client's pages");
        }

        public static void time_Elapsed(object sender, ElapsedEventArgs e)
        {
            throw new NotImplementedException("Scheduled backups, mutual backups and the backup client's pages");
        }
    }
}
