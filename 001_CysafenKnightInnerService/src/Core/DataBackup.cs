using System;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.Core
{
    public class DataBackup
    {
        /// <summary>
        /// 创建自动备份任务
        /// </summary>
        public static bool CreateTask(DBBackupInfo model)
        {
            throw new NotImplementedException("Scheduled backups, mutual backups and the backup client's pages");
        }
    }
}
