/*
 * Adds an FTP account by editing the ini file in the service's install folder as a list of lines.
 * It appends a UserN= entry to the Domain1 section, then appends the account's own section with a
 * salted MD5 password, home folder, quota and access line. The whole file is then written back.
 * Nothing changes when the service is missing or the account's section already exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Cysafen.Knight.Core.ResourcesCenter;

namespace Cysafen.Knight.Core.Ftp
{
    /// <summary>
    /// Serv-U: 它的帐号在安装目录的 ServUDaemon.ini 中 (域 Domain1 的 UserN= 行和每个帐号的 [USER=名称|1] 节)
    /// </summary>
    public class FtpManager
    {
        public static readonly FtpManager Instance = new FtpManager();

        /// <summary>
        /// Serv-U 的安装目录: 服务 Serv-U 的程序所在目录, 没有此服务则为空
        /// </summary>
        public static string InstallPath
        {
            get
            {
                string bin = Downloads.BinaryPath("Serv-U");
                // sc may print the path in quotes, so the quotes are stripped before taking its
                // folder.
                return bin == "" ? "" : Path.GetDirectoryName(bin.Trim('"'));
            }
        }

        public static string IniPath
        {
            get { return Path.Combine(InstallPath, "ServUDaemon.ini"); }
        }

        /// <summary>
        /// 添加帐号: 密码为两个随机字母加上它们与密码的 MD5, 主目录可读写, 磁盘配额 diskQuota MB; 没有 Serv-U 或帐号已有则 false
        /// </summary>
        public bool AddFTPUser(string ftpUser, string ftpPwd, int diskQuota, string documentRoot)
        {
            if (InstallPath == "")
            {
                return false;
            }
            List<string> lines = new List<string>(File.ReadAllLines(IniPath));
            string section = "[USER=" + ftpUser + "|1]";
            if (lines.Contains(section))
            {
                return false;
            }
            // IndexOf gives -1 when there is no [Domain1] line, so at becomes 0 and the scan
            // starts from the file's first line.
            int at = lines.IndexOf("[Domain1]") + 1;
            int n = 1;
            // The scan walks to the end of the section (the next line starting with '[' or the
            // file's end) and counts User lines so the new entry gets the next number. With User1
            // and User2 present, n ends at 3 and User3 is inserted after them.
            for (; at < lines.Count && !lines[at].StartsWith("["); at++)
            {
                if (lines[at].StartsWith("User"))
                {
                    n++;
                }
            }
            lines.Insert(at, "User" + n + "=" + ftpUser + "|1|0");

            Random rnd = new Random();
            // Two random lowercase letters form the salt. The stored value is the salt followed by
            // the uppercase hex MD5 of salt plus password: two letters, then 32 hex digits.
            string salt = "" + (char)('a' + rnd.Next(26)) + (char)('a' + rnd.Next(26));
            StringBuilder hash = new StringBuilder(salt);
            using (MD5 md5 = MD5.Create())
            {
                foreach (byte b in md5.ComputeHash(Encoding.ASCII.GetBytes(salt + ftpPwd)))
                {
                    hash.Append(b.ToString("X2"));
                }
            }
            // The account's own section goes at the end of the file.
            lines.Add(section);
            lines.Add("Password=" + hash);
            lines.Add("HomeDir=" + documentRoot);
            lines.Add("RelPaths=1");
            // The quota is widened to long before multiplying, so 5000 MB gives 5242880000 bytes
            // without int overflow.
            lines.Add("DiskQuota=1|" + (long)diskQuota * 1024 * 1024 + "|0");
            lines.Add("Access1=" + documentRoot + "|RWAMLCDP");
            File.WriteAllLines(IniPath, lines);
            return true;
        }
    }
}
