/*
 * Handles administrator accounts, which are stored as Admin elements in the Admins section of
 * KnightConfig, and a host reboot. Passwords are kept as the lowercase hex MD5 of their UTF-8
 * bytes, so AdminLogin and AdminEdit both hash with Md5 before they compare or store. AdminLogin
 * is also the check KnightSoapExtension uses to admit SOAP calls.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Cysafen.Knight.Core.KnightConfig;

namespace Cysafen.Knight.WebServicesHelp
{
    public partial class IS
    {
        /// <summary>
        /// 管理员登录: 帐号在 KnightConfig 的 Admins 节点, 密码为 MD5
        /// </summary>
        public bool AdminLogin(string name, string pwd)
        {
            XmlElement admin = FindAdmin(KnightConfig.Load(), name);
            // A null password returns false before any hashing, and an unknown name also returns
            // false.
            return admin != null && pwd != null && admin.GetAttribute("Password") == Md5(pwd);
        }

        /// <summary>
        /// 修改管理员密码
        /// </summary>
        public bool AdminEdit(string name, string newPwd)
        {
            XmlDocument doc = KnightConfig.Load();
            XmlElement admin = FindAdmin(doc, name);
            // An unknown name or a null or empty password changes nothing and saves nothing.
            if (admin == null || string.IsNullOrEmpty(newPwd))
            {
                return false;
            }
            admin.SetAttribute("Password", Md5(newPwd));
            KnightConfig.Save(doc);
            return true;
        }

        /// <summary>
        /// 重启服务器
        /// </summary>
        public void SystemReboot()
        {
            // Waits only for the shutdown command itself to exit; -t 0 asks for no delay.
            Process.Start("shutdown", "-r -t 0").WaitForExit();
        }

        private static XmlElement FindAdmin(XmlDocument doc, string name)
        {
            foreach (XmlElement admin in KnightConfig.Section(doc, "Admins").SelectNodes("Admin"))
            {
                // The first Admin with a matching Name wins. A null name matches none, because
                // GetAttribute returns an empty string rather than null.
                if (admin.GetAttribute("Name") == name)
                {
                    return admin;
                }
            }
            return null;
        }

        private static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                // BitConverter gives dash-separated uppercase pairs; removing the dashes and
                // lowering the case leaves 32 hex characters.
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
            }
        }
    }
}
