using System;

namespace Cysafen.Knight.Core
{
    public class KnightTimer
    {
        public static void Start()
        {
            throw new NotImplementedException("Scheduled backups, mutual backups and the backup client's pages");
        }
    }
}
