using System;
using System.Text;
using System.Web;
using Cysafen.Knight.WebServicesHelp;

namespace Cysafen.Knight.KnightWeb.Common
{
    public class UserLogin
    {
        /// <summary>
        /// 客户端的身份 ty: 如 ClientBackup 各页, UrlDecode 后 Base64 解码, 再 RSA 解密为 "用户名:密码[:...]", 检查管理员帐号
        /// </summary>
        public bool Login(string ty)
        {
            if (string.IsNullOrEmpty(ty))
            {
                return false;
            }
            string[] vs = Decipher.RsaDecrypt(Encoding.UTF8.GetString(Convert.FromBase64String(HttpUtility.UrlDecode(ty)))).Split(':');
            return vs.Length >= 2 && new IS().AdminLogin(vs[0], vs[1]);
        }
    }
}
