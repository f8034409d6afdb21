using System;

namespace Cysafen.Knight.KnightWeb.Common
{
    public class UserLogin
    {
        public bool Login(string ty)
        {
            throw new NotImplementedException("Scheduled backups, mutual backups and the backup client's pages");
        }
    }
}
