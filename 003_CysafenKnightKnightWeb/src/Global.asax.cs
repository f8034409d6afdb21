/*
 * Runs the application's background reporting and its unhandled-error logging. Application_Start
 * starts a one-minute timer whose ticks call ThreadTimer, and also starts the Core library's
 * timer. ThreadTimer posts a heartbeat through Report on every tick and, once per night, uploads
 * log-file.txt through SendLog. The isSendLog flag joins the two hours: an hour-1 tick arms it,
 * and the next hour-0 tick sends and disarms it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.Routing;
using log4net;
using log4net.Config;
using System.Timers;
using System.IO;
using System.Net.NetworkInformation;

namespace Cysafen.Knight.KnightWeb
{
    public class Global : System.Web.HttpApplication
    {

        /// <summary>
        /// Application base directory. SendLog appends a backslash when it is missing, and because
        /// the field is static the change persists for later calls.
        /// </summary>
        private static string _Path = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Instance field. The Elapsed delegate is bound to the object that ran Application_Start,
        /// so every tick reads and writes this flag on that one object.
        /// </summary>
        private bool isSendLog = false;

        /// <summary>
        /// Static, so the timer stays referenced for the life of the AppDomain.
        /// </summary>
        private static Timer timer;

        protected void Application_Start(object sender, EventArgs e)
        {
            // AutoReset defaults to true, so Elapsed fires every 60000 ms on a thread-pool thread,
            // outside any request.
            timer = new Timer(60000);
            timer.Elapsed += time_Elapsed;
            timer.Start();
            Cysafen.Knight.Core.KnightTimer.Start();
        }


        private void time_Elapsed(object sender, ElapsedEventArgs e)
        {
            ThreadTimer();
        }

        protected void Session_Start(object sender, EventArgs e)
        {
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {
            ILog log = LogManager.GetLogger(typeof(Global));
            XmlConfigurator.Configure();
            // Only logs the error; ClearError is not called, so ASP.NET's normal error handling
            // still follows.
            log.Error(Server.GetLastError().ToString());
            log.Logger.Repository.Shutdown();
        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        protected void Application_End(object sender, EventArgs e)
        {

        }

        public void ThreadTimer()
        {
            try
            {
                // Example: a tick at 01:xx sets the flag, and ticks from 02:00 to 23:59 leave it
                // alone. The first tick at 00:xx sends and clears it, so later hour-0 ticks skip
                // the send. After a restart, nothing is sent until an hour-1 tick has run.
                DateTime now = DateTime.Now;
                if (now.Hour == 0)
                {   
                    //执行网站日志上传
                  if (this.isSendLog)
                    {
                    this.SendLog();
                    this.isSendLog = false;   
                   }
                }
                else if (DateTime.Now.Hour == 1)
                {
                    this.isSendLog = true;
                }
            }
            catch { }
            // Kept in its own try, so a failed nightly send never blocks the heartbeat. Both kinds
            // of exception are swallowed and the timer keeps ticking.
            try
            {
                //发送心跳
                Report();
            }
            catch { }
        }

        /// <summary>
        /// Posts the log text, with CRLF turned into &lt;br /&gt;, plus the OS name and the first
        /// adapter's MAC address. The file is emptied only after GetResponse returns, so any
        /// exception before that leaves it intact and returns false.
        /// </summary>
        public bool SendLog()
        {
            try
            {
                System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create("http://download.example/ComOper.ashx");
                req.Method = "POST";
                req.KeepAlive = false;
                string text = string.Empty;
                if (!_Path.EndsWith("\\"))
                {
                    _Path = _Path + "\\";
                }
                if (File.Exists(_Path + "log-file.txt"))
                {
                    FileStream stream = new FileStream(_Path + "log-file.txt", FileMode.Open, FileAccess.Read);
                    StreamReader reader = new StreamReader(stream, System.Text.Encoding.Default);
                    text = reader.ReadToEnd();
                    reader.Close();
                    stream.Close();
                    text = text.Replace("\r\n", "<br />");
                }
                text += "<br />操作系统:" + getOSVersion();
                // Only the log text is URL-encoded. PhysicalAddress.ToString yields hex digits
                // without separators, or an empty string.
                string postdata = string.Format("act=LogStatistics&mac={0}&text={1}", getMacAddr(), HttpUtility.UrlEncode(text));

                byte[] bytes = System.Text.UTF8Encoding.UTF8.GetBytes(postdata);
                req.ContentLength = bytes.Length;
                req.ContentType = "application/x-www-form-urlencoded"; //允许接收form表单提交数据
                //把数据写入请求实体中

                Stream reqstream = req.GetRequestStream();
                reqstream.Write(bytes, 0, bytes.Length);
                reqstream.Close();

                //返回响应实体并读取结果
                System.Net.WebResponse response = req.GetResponse();
                Stream respStream = response.GetResponseStream();
                StreamReader readerReq = new StreamReader(respStream, System.Text.Encoding.Default);
                string result = readerReq.ReadToEnd();
                readerReq.Close();
                respStream.Close();
                response.Close();
                //日志已送出, 才清空
                if (File.Exists(_Path + "log-file.txt"))
                {
                    File.WriteAllText(_Path + "log-file.txt", "", System.Text.Encoding.Default);
                }

                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Posts the MAC, process user name, host name, OS name and local time as a heartbeat. The
        /// response body is read and ignored, and any exception yields false.
        /// </summary>
        public bool Report()
        {
            try
            {
                System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create("http://download.example/ComOper.ashx");
                req.Method = "POST";
                req.KeepAlive = false;
                string postdata = string.Format("act=Report&MAC={0}&User={1}&ClientHost={2}&OS={3}&LogTime={4}&KnightVersion=4.0",
                   getMacAddr(), Environment.UserName, System.Net.Dns.GetHostName(), getOSVersion(), DateTime.Now.ToString());

                byte[] bytes = System.Text.UTF8Encoding.UTF8.GetBytes(postdata);
                req.ContentLength = bytes.Length;
                req.ContentType = "application/x-www-form-urlencoded"; //允许接收form表单提交数据
                //把数据写入请求实体中

                Stream reqstream = req.GetRequestStream();
                reqstream.Write(bytes, 0, bytes.Length);
                reqstream.Close();

                //返回响应实体并读取结果
                System.Net.WebResponse response = req.GetResponse();
                Stream respStream = response.GetResponseStream();
                StreamReader readerReq = new StreamReader(respStream, System.Text.Encoding.Default);
                string result = readerReq.ReadToEnd();
                readerReq.Close();
                respStream.Close();
                response.Close();

                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Maps Environment.OSVersion to a name. For example, 6.1 gives "Windows Server 2008 R2 or
        /// Windows 7", 4.x gives "Windows 9X", and 10.0 falls through to "Windows 10.0".
        /// </summary>
        private string getOSVersion()
        {
            string system = "Windows XP";
            Version vs = Environment.OSVersion.Version;
            if (vs.Major < 5)
            {
                system = "Windows 9X";
            }
            else if (vs.Major < 6)
            {
                if (vs.Minor == 0)
                {
                    system = "Windows 2000";
                }

                if (vs.Minor == 1)
                {
                    system = "Windows XP";
                }

                if (vs.Minor == 2)
                {
                    system = "Windows Server 2003";
                }
            }
            else if (vs.Major == 6)
            {
                if (vs.Minor == 0)
                {
                    system = "Windows Vista or Windows Server 2008";
                }

                if (vs.Minor == 1)
                {
                    system = "Windows Server 2008 R2 or Windows 7";
                }

                if (vs.Minor == 2)
                {
                    system = "Windows Server 2012 or Windows 8";
                }

                if (vs.Minor == 3)
                {
                    system = "Windows Server 2012 R2 or Windows 8.1";
                }
            }
            else
            {
                system = "Windows " + vs.Major + "." + vs.Minor;
            }

            return system;
        }

        /// <summary>
        /// Takes the address of whatever adapter GetAllNetworkInterfaces lists first, regardless of
        /// its type or state, and returns an empty string when there are no adapters.
        /// </summary>
        private string getMacAddr()
        {
            string macAddress = string.Empty;
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in adapters)
            {
                macAddress = adapter.GetPhysicalAddress().ToString();
                break;
            }

            return macAddress;
        }
    }
}
