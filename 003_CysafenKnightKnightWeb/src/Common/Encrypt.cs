/*
 * Wraps RSA with keys held as XML strings. RsaEncrypt turns text into UTF-8 bytes, encrypts them
 * with the public key and returns Base64, and RsaDecrypt reverses those steps with the private
 * key. Passing false for fOAEP selects PKCS#1 v1.5 padding in both directions, and a new provider
 * is created on each call.
 */
using System;
using System.Text;
using System.Security.Cryptography;
namespace Cysafen.Knight.KnightWeb.Common
{
   public class Encrypt
    {
        #region 密钥

        private static string ReadPublicKey()
        {
            return "<RSAKeyValue><Modulus>u+bmnTgtCB5D5QR9VVOfH43ymBttYIoYkw6gdQr/uIuc3CPdMqmAms5ye1RTevilNsUaqMO6heTCglC9VFhssvAD8vbAkS+lDWvDI9TtL+MH7SwBpVAqOxE1JedVQZA8SQrDdFmHQ9pZ4PkLYIf5/mGNtazpat+bTOg0PkK0nNs=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        }

        private static string ReadPrivateKey()
        {
            return "<RSAKeyValue>RSA_PRIVATE_KEY_PLACEHOLDER</RSAKeyValue>";
        }
        #endregion

        #region 公有方法
        //加密：公钥加密
        public static string RsaEncrypt(string text)
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            byte[] data = System.Text.Encoding.UTF8.GetBytes(text);
            rsa.FromXmlString(ReadPublicKey());
            // RSA encrypts a single block, so text whose UTF-8 bytes exceed the modulus length
            // minus 11 bytes of padding makes Encrypt throw.
            data = rsa.Encrypt(data, false);
            return Convert.ToBase64String(data);
        }

        //解密：私钥解密
        public static string RsaDecrypt(string text)
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            // Input that isn't valid Base64 throws FormatException here, before any key is loaded.
            byte[] data = Convert.FromBase64String(text);
            rsa.FromXmlString(ReadPrivateKey());
            data = rsa.Decrypt(data, false);
            return System.Text.Encoding.UTF8.GetString(data);
        }
        #endregion
    }
}
