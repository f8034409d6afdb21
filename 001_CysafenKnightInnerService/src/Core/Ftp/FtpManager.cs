using System;

namespace Cysafen.Knight.Core.Ftp
{
    public class FtpManager
    {
        public static readonly FtpManager Instance = new FtpManager();

        public bool AddFTPUser(string ftpUser, string ftpPwd, int diskQuota, string documentRoot)
        {
            throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages");
        }
    }
}
