/*
 * Starts one shared timer that calls Backup.time_Elapsed every 60000 ms. The null check under the
 * lock makes later Start calls do nothing.
 */
using System.Timers;

namespace Cysafen.Knight.Core
{
    public class KnightTimer
    {
        private static Timer _Timer;

        /// <summary>
        /// 每分钟检查一次自动备份 (Backup.time_Elapsed), 只启动一次
        /// </summary>
        public static void Start()
        {
            lock (typeof(KnightTimer))
            {
                if (_Timer == null)
                {
                    _Timer = new Timer(60000);
                    // Elapsed fires on pool threads and repeats by default, so a handler running
                    // past a minute can overlap the next call.
                    _Timer.Elapsed += Backup.time_Elapsed;
                    _Timer.Start();
                }
            }
        }
    }
}
