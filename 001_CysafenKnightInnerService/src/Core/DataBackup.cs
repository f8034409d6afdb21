/*
 * Turns a DBBackupInfo request into a TimingBackupInfo task and saves it through
 * Backup.InsertBackup. The requested backup folder goes into Command, and StartTime and EndTime
 * both start at the creation time.
 */
using System;
using Cysafen.Knight.Core.KnightConfig;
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
            string now = DateTime.Now.ToString();
            TimingBackupInfo task = new TimingBackupInfo
            {
                Name = model.Name, DBName = model.DBName, DbType = model.DbType, BackUpType = model.BackUpType,
                ExecTime = model.ExecTime, Command = model.BackupPath, StartTime = now, EndTime = now
            };
            return new Backup().InsertBackup(task);
        }
    }
}
