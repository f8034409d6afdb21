/*
 * Holds shared static instances of the IS and SO types, created once in the static constructor and
 * exposed through Instance and Ins; the pages call Instance for service checks and database work.
 * It also reads a port number from the KnightService key under
 * HKLM\SYSTEM\CurrentControlSet\Services. When that value is missing, unparsable or not positive,
 * it falls back to 52188.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Cysafen.Knight.WebServicesHelp;

namespace Cysafen.Knight.KnightWeb
{
    public class InnerSvrCls
    {
        private static IS innerSvr;
        public static IS Instance
        {
            get 
            {
                return innerSvr;
            }
        }

        private static SO InSvr;
        public static SO Ins
        {
            get
            {
                return InSvr;
            }
        }

        private static int GetPortNumber()
        {
            int iport = 0;
            object objPort = GetValue("PortNumber");
            if (objPort != null)
            {
                // A failed parse leaves iport at 0, which the check below turns into the default.
                // For example, a stored "abc" or "-5" both yield 52188.
                int.TryParse(objPort.ToString(), out iport);
            }

            if (iport <= 0)
            {
                return 52188;
            }
            return iport;
        }

        /// <summary>
        /// 获取注册表值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static object GetValue(string key)
        {
            object objValue = null;

            string ksSubKeyname = string.Format("SYSTEM\\CurrentControlSet\\Services\\{0}", "KnightService");
            // OpenSubKey returns null when the key doesn't exist, so a missing service key gives a
            // null value rather than an exception.
            Microsoft.Win32.RegistryKey ksKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ksSubKeyname);
            if (ksKey != null)
            {
                objValue = ksKey.GetValue(key);
                ksKey.Close();
            }
            return objValue;
        }

        static InnerSvrCls()
        {
            innerSvr  = new IS();
            InSvr = new SO();
        }

    }
}
