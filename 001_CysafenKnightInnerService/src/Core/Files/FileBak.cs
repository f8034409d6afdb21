using System;

namespace Cysafen.Knight.Core.Files
{
    public class FileBak
    {
        public static bool fileBak(string strname, string frompath, string topath)
        {
            throw new NotImplementedException("Scheduled backups, mutual backups and the backup client's pages");
        }
    }
}
