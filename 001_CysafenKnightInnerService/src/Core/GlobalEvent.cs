/*
 * Keeps one status text per thread name in a shared dictionary. A worker thread writes under its
 * own name, and other threads read or clear that text by name. Every access takes the dictionary's
 * lock.
 */
using System.Collections.Generic;
using System.Threading;

namespace Cysafen.Knight.Core
{
    /// <summary>
    /// 线程的消息 (如下载进度), 按线程名存取
    /// </summary>
    public class GlobalEvent
    {
        private static readonly Dictionary<string, string> _Msgs = new Dictionary<string, string>();

        /// <summary>
        /// 设置当前线程的消息
        /// </summary>
        public static void SetMsg(string msg)
        {
            lock (_Msgs)
            {
                // An unnamed thread stores under the empty key, which GetMsg(null) also reads.
                _Msgs[Thread.CurrentThread.Name ?? ""] = msg;
            }
        }

        public static string GetMsg(string thName)
        {
            string msg;
            lock (_Msgs)
            {
                // Unknown names read as empty text.
                return _Msgs.TryGetValue(thName ?? "", out msg) ? msg : "";
            }
        }

        public static void ClearMsg(string thName)
        {
            lock (_Msgs)
            {
                _Msgs.Remove(thName);
            }
        }
    }
}
