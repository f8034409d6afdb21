/*
 * Turns Base64 RSA ciphertext back into UTF-8 text with a private key held as XML in the
 * RsaPrivateKey app setting. RsaDecrypt loads that key into a machine-store provider for each
 * call.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using Microsoft.Win32;


namespace Cysafen.Knight.KnightWeb.Common
{
    public class Decipher
    {
        /// <summary>
        /// RSA解密
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string RsaDecrypt(string text)
        {
            CspParameters ps = new CspParameters();
            ps.Flags = CspProviderFlags.UseMachineKeyStore;
           // The size argument only sets the initial key; FromXmlString below replaces it with the
           // configured key, and that key's size then limits how long the ciphertext may be.
           RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024,ps);
            //获得解密数据
            byte[] by = Convert.FromBase64String(text);
            rsa.FromXmlString(ReadPrivateKey());
            by = rsa.Decrypt(by, false);
            return System.Text.Encoding.UTF8.GetString(by);
        }

        //读取私钥
        private static string ReadPrivateKey()
        {
            // Returns null when the setting is missing, and FromXmlString then fails.
            string key = System.Configuration.ConfigurationManager.AppSettings["RsaPrivateKey"];
            return key;
        }
    }
}
