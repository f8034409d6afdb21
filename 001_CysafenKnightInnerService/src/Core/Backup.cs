/*
 * Keeps scheduled database backup tasks and runs the ones that are due each time the timer fires.
 * InsertBackup saves a task under TimingBackups and calls KnightTimer.Start. time_Elapsed holds a
 * static lock, reads every task, filters them with IsDue, picks the MSSQL or MySQL controller from
 * DbType and backs up into the folder held in Command. A success rewrites the task so that Command
 * names the newest file, IsBackUp is 2 and EndTime is the tick time, and IsDue then skips that
 * task for the rest of the day.
 */
using System;
using System.IO;
using System.Linq;
using System.Timers;
using Cysafen.Knight.Core.Database;
using Cysafen.Knight.Core.KnightConfig;

namespace Cysafen.Knight.Core
{
    public class Backup
    {
        /// <summary>
        /// Static, so every Elapsed callback shares it and overlapping ticks run one after another.
        /// </summary>
        private static readonly object _Running = new object();

        /// <summary>
        /// 保存一条自动备份, 并启动检查自动备份的定时器
        /// </summary>
        public bool InsertBackup(TimingBackupInfo model)
        {
            int id = KnightConfig.KnightConfig.Insert("TimingBackups", "Backup", model);
            KnightTimer.Start();
            return id > 0;
        }

        /// <summary>
        /// 执行到期的自动备份: 备份到 Command 中的文件夹, 之后 Command 为备份文件, IsBackUp = 2, EndTime 为执行时间
        /// </summary>
        public static void time_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (_Running)
            {
                KnightConfig.KnightConfig config = new KnightConfig.KnightConfig();
                // Read once, so every task in a pass is judged and stamped with the same moment.
                DateTime now = DateTime.Now;
                foreach (TimingBackupInfo model in config.GetBackUpList())
                {
                    try
                    {
                        if (!IsDue(model, now))
                        {
                            continue;
                        }
                        // After a run Command holds a file path, so an existing file is reduced to
                        // its folder: D:\bak\shop_1.bak becomes D:\bak.
                        string folder = model.Command.TrimEnd('\\', '/');
                        if (File.Exists(folder))
                        {
                            folder = Path.GetDirectoryName(folder);
                        }
                        // Any DbType other than MsSql is handled as MySQL.
                        DatabaseType type = model.DbType == (int)DatabaseType.MsSql ? DatabaseType.MsSql : DatabaseType.MySql;
                        if (DataBaseController.GetInstance(type).DataBaseBak(model.DBName, folder, false))
                        {
                            // The file with the latest write time in the folder is taken as the
                            // backup just written.
                            model.Command = new DirectoryInfo(folder).GetFiles().OrderByDescending(f => f.LastWriteTime).First().FullName;
                            model.IsBackUp = 2;
                            model.EndTime = now.ToString();
                            config.UpdateBackupInfo(model);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing task is logged, and the loop goes on to the next task.
                        Log.GetInstance(typeof(Backup)).Error("自动备份 " + model.Name, ex);
                    }
                }
            }
        }

        /// <summary>
        /// 每天: 过了 ExecTime 的时分; 每周: ExecTime 为星期几 (0 为星期日); 指定日期: 当天. 当天已备份过的不再备份
        /// </summary>
        private static bool IsDue(TimingBackupInfo model, DateTime now)
        {
            if (model.IsBackUp == 2 && DateTime.Parse(model.EndTime).Date == now.Date)
            {
                return false;
            }
            // Day with ExecTime 08:30 is due from 08:30 onward, Week with ExecTime 3 is due on
            // Wednesdays, and any other type needs today's date.
            switch ((KnightConstant.BackUpType)model.BackUpType)
            {
                case KnightConstant.BackUpType.Day:
                    return now.TimeOfDay >= DateTime.Parse(model.ExecTime).TimeOfDay;
                case KnightConstant.BackUpType.Week:
                    return (int)now.DayOfWeek == int.Parse(model.ExecTime);
                default:
                    return now.Date == DateTime.Parse(model.ExecTime).Date;
            }
        }
    }
}
