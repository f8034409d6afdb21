/*
 * Downloads software packages listed by the resource center, records them in Downloads.xml, and
 * installs or uninstalls them. A download runs on the caller's thread and registers a DownTask
 * under the thread's name. Pause, Resume and Stop from other threads find that task by name and
 * act through its event and stop flag, while progress text goes to GlobalEvent under the same
 * name. Install unzips a package, runs its setup.sh and writes an uninstall registry entry. The
 * settings XML is cached and reread when the file's write time changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Cysafen.Knight.Core.Database;
using log4net;
using Microsoft.Win32;

namespace Cysafen.Knight.Core.ResourcesCenter
{
    /// <summary>
    /// 资源中心的软件下载与安装: 软件列表在资源中心 (SoftList.aspx), 下载设置和已下载的文件记在配置目录的 Downloads.xml
    /// </summary>
    public class Downloads
    {
        public const string SoftListUrl = "http://files.example/SoftList.aspx";
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        private static readonly ILog log4 = Log.GetInstance(typeof(Downloads));
        private static readonly object _Lock = new object();
        private static readonly Dictionary<string, DownTask> _Tasks = new Dictionary<string, DownTask>();
        private static XmlDocument _Doc;
        private static DateTime _Loaded;

        /// <summary>
        /// 一个正在进行的下载: Gate 关闭即暂停
        /// </summary>
        private class DownTask
        {
            /// <summary>
            /// The event starts signalled, so a new download runs until Reset pauses it.
            /// </summary>
            public readonly ManualResetEvent Gate = new ManualResetEvent(true);
            /// <summary>
            /// This is captured at construction inside Download, so it is the downloading thread
            /// that StopSoftDownload later joins.
            /// </summary>
            public readonly Thread Thread = Thread.CurrentThread;
            /// <summary>
            /// The flag is volatile, so the download loop sees a Stop set by another thread.
            /// </summary>
            public volatile bool Stop;
        }

        private static string FilePath
        {
            get { return Path.Combine(SqlHelper.cfgPath, "Downloads.xml"); }
        }

        /// <summary>
        /// Downloads.xml: Settings (DefaultPath, IsInstall, IsDelete) 和 File (Id, Path); 文件被改过则重读
        /// </summary>
        private static XmlDocument Doc
        {
            get
            {
                lock (_Lock)
                {
                    // For a missing file this returns a fixed placeholder time instead of
                    // throwing. The in-memory defaults then stay cached until the file appears.
                    DateTime time = File.GetLastWriteTimeUtc(FilePath);
                    if (_Doc == null || time != _Loaded)
                    {
                        _Doc = new XmlDocument();
                        if (File.Exists(FilePath))
                        {
                            _Doc.Load(FilePath);
                        }
                        else
                        {
                            // Defaults are install and delete off, with downloads going to a
                            // "downloads" folder one level above the config folder.
                            _Doc.LoadXml("<Downloads><Settings IsInstall=\"false\" IsDelete=\"false\" /></Downloads>");
                            ((XmlElement)_Doc.DocumentElement.FirstChild).SetAttribute("DefaultPath", Path.GetFullPath(Path.Combine(SqlHelper.cfgPath, "..", "downloads")));
                        }
                        // Remembering the write time means the next access reloads only after the
                        // file changes on disk.
                        _Loaded = time;
                    }
                    return _Doc;
                }
            }
        }

        /// <summary>
        /// 下载软件 (在以软件ID命名的线程中), 设置为立即安装时下载后安装; 进度由 GlobalEvent 报告
        /// </summary>
        public void SoftDownload(string softId)
        {
            try
            {
                // Download returns null when stopped, so a stopped download is never installed.
                if (Download(softId) != null && Setting("IsInstall") == "true")
                {
                    GlobalEvent.SetMsg("安装完成:" + SoftInstallStart(softId));
                }
            }
            catch (Exception ex)
            {
                log4.Error("下载软件失败:" + softId, ex);
                GlobalEvent.SetMsg("下载失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 把软件包下载到默认位置并记录, 返回文件路径; 被停止时删除文件, 返回 null
        /// </summary>
        public string Download(string softId)
        {
            string url = Soft(softId).GetAttribute("Url");
            string dir = Setting("DefaultPath");
            Directory.CreateDirectory(dir);
            // The file is named after the URL's last path segment. FileMode.Create overwrites an
            // existing file of that name.
            string file = Path.Combine(dir, Path.GetFileName(new Uri(url).LocalPath));
            // The task key is the thread name, or the soft id on an unnamed thread. Pause, Resume
            // and Stop must be called with this key.
            string name = Thread.CurrentThread.Name ?? softId;
            DownTask task = new DownTask();
            lock (_Tasks)
            {
                // A second download under the same name replaces this entry; the finally block
                // then removes only its own task.
                _Tasks[name] = task;
            }
            try
            {
                long total = -1;
                byte[] buf = new byte[4096];
                using (FileStream fs = new FileStream(file, FileMode.Create))
                {
                    bool ended = false;
                    // Each pass makes one HTTP request. The loop ends when the file is complete or
                    // the task is stopped.
                    while (!ended && !task.Stop)
                    {
                        // 暂停时断开, 继续时从已下载的位置再请求
                        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                        if (fs.Length > 0)
                        {
                            // The range asks for everything from the current length on. After
                            // 1048576 bytes, the request starts at byte 1048576.
                            req.AddRange(fs.Length);
                        }
                        using (WebResponse resp = req.GetResponse())
                        using (Stream s = resp.GetResponseStream())
                        {
                            if (fs.Length == 0)
                            {
                                // The total is taken only from the first response, because a range
                                // response's length covers just the remainder. ContentLength is -1
                                // when the server sends none; then fs.Length never equals total,
                                // and only the end of the stream ends the read.
                                total = resp.ContentLength;
                            }
                            int n = 1;
                            // WaitOne(0) tests the gate without blocking, so a Reset makes the
                            // read loop stop after the current chunk.
                            while (n > 0 && fs.Length != total && !task.Stop && task.Gate.WaitOne(0))
                            {
                                n = s.Read(buf, 0, buf.Length);
                                fs.Write(buf, 0, n);
                                GlobalEvent.SetMsg("下载中:" + fs.Length + "/" + total);
                            }
                            // When the total is known, reaching the end of the stream before the
                            // total is treated as a broken transfer.
                            if (n == 0 && total >= 0 && fs.Length != total)
                            {
                                throw new IOException("下载中断:" + fs.Length + "/" + total);
                            }
                            // When neither the stream end nor the full size was reached, the loop
                            // left because of a pause or a stop.
                            ended = n == 0 || fs.Length == total;
                            if (!ended)
                            {
                                // The request is cancelled so its remaining body is not read.
                                // After a resume, the next pass starts a new ranged request.
                                req.Abort();
                            }
                        }
                        if (!ended && !task.Stop)
                        {
                            GlobalEvent.SetMsg("已暂停:" + fs.Length + "/" + total);
                            // This blocks until Resume or Stop sets the gate. Stop sets it too, so
                            // a paused download that is stopped wakes and leaves the loop.
                            task.Gate.WaitOne();
                        }
                    }
                }
                if (task.Stop)
                {
                    // A stopped download loses its partial file and is not recorded.
                    File.Delete(file);
                    GlobalEvent.SetMsg("已停止");
                    return null;
                }
                // AppendFileNode replaces any earlier record for this id, and the save makes the
                // new path visible to GetPathById.
                AppendFileNode(softId, file);
                SaveXml();
                GlobalEvent.SetMsg("下载完成:" + file);
                return file;
            }
            finally
            {
                lock (_Tasks)
                {
                    // Removing only its own entry keeps a newer download registered under the same
                    // name.
                    if (_Tasks.ContainsKey(name) && _Tasks[name] == task)
                    {
                        _Tasks.Remove(name);
                    }
                }
            }
        }

        private static DownTask Task(string thName)
        {
            DownTask task;
            lock (_Tasks)
            {
                return _Tasks.TryGetValue(thName, out task) ? task : null;
            }
        }

        public bool PauseSoftDownload(string thName)
        {
            DownTask task = Task(thName);
            // Reset and Set return true on success, so the result is false when no download runs
            // under this name.
            return task != null && task.Gate.Reset();
        }

        public bool ResumeSoftDownload(string thName)
        {
            DownTask task = Task(thName);
            return task != null && task.Gate.Set();
        }

        /// <summary>
        /// 停止下载并等它的线程结束 (文件随之删除)
        /// </summary>
        public bool StopSoftDownload(string thName)
        {
            DownTask task = Task(thName);
            if (task == null)
            {
                return false;
            }
            task.Stop = true;
            task.Gate.Set();
            // Join waits for the downloading thread to end, so this must be called from another
            // thread.
            task.Thread.Join();
            return true;
        }

        public bool StopSoftDownloads()
        {
            List<string> names;
            lock (_Tasks)
            {
                // Keys are copied under the lock because each stopped thread's finally block
                // removes its own entry from _Tasks.
                names = new List<string>(_Tasks.Keys);
            }
            foreach (string name in names)
            {
                StopSoftDownload(name);
            }
            return true;
        }

        /// <summary>
        /// 下载设置: &lt;Settings DefaultPath="..." IsInstall="true|false" IsDelete="true|false" /&gt;
        /// </summary>
        public string GetDownloadSettings()
        {
            lock (_Lock)
            {
                // Returns the Settings element as text, for example <Settings IsInstall="false"
                // IsDelete="false" DefaultPath="..." />.
                return SettingsNode.OuterXml;
            }
        }

        public void SetDownloadSettings(string defaultPath, string isInstall, string isDelete)
        {
            lock (_Lock)
            {
                XmlElement settings = SettingsNode;
                settings.SetAttribute("DefaultPath", defaultPath);
                settings.SetAttribute("IsInstall", isInstall);
                settings.SetAttribute("IsDelete", isDelete);
                // SaveXml takes the same lock again, which Monitor allows on the same thread.
                SaveXml();
            }
        }

        private static XmlElement SettingsNode
        {
            get { return (XmlElement)Doc.DocumentElement.SelectSingleNode("Settings"); }
        }

        private static string Setting(string name)
        {
            lock (_Lock)
            {
                // IsInstall and IsDelete count as on only when they equal the exact text "true".
                return SettingsNode.GetAttribute(name);
            }
        }

        /// <summary>
        /// 安装已下载的软件到默认位置下以ID命名的文件夹, 返回该文件夹
        /// </summary>
        public string SoftInstallStart(string id)
        {
            // Uses the path recorded for id. With no record, GetPathById gives empty text and
            // extraction throws.
            string dir = Path.Combine(Setting("DefaultPath"), id);
            Install(id, GetPathById(id), dir, 0);
            return dir;
        }

        /// <summary>
        /// 解压软件包到 dir, 运行它的安装步骤 (setup.sh install [端口]: 注册服务), 写卸载信息; 返回资源中心的软件节点
        /// </summary>
        public XmlElement Install(string id, string file, string dir, int port)
        {
            XmlElement soft = Soft(id);
            // ExtractToDirectory throws if an archive entry already exists in dir, so the target
            // folder should not hold an earlier install.
            ZipFile.ExtractToDirectory(file, dir);
            string output;
            string setup = Path.Combine(dir, "setup.sh");
            // setup.sh is optional. When present it runs through sh with "install", plus the port
            // when positive: port 8080 gives install 8080. A nonzero exit code throws before any
            // registry entry is written.
            if (File.Exists(setup) && Run("sh", "\"" + setup + "\" install" + (port > 0 ? " " + port : ""), out output) != 0)
            {
                throw new Exception(id + " 安装失败: " + output);
            }
            // CreateSubKey opens the key if it exists, so a reinstall overwrites these values.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallKey + id))
            {
                key.SetValue("DisplayName", soft.GetAttribute("Name"));
                key.SetValue("DisplayVersion", soft.GetAttribute("Version"));
                key.SetValue("Publisher", soft.GetAttribute("Publisher"));
                key.SetValue("InstallLocation", dir);
                key.SetValue("InstallDate", DateTime.Now.ToString("yyyyMMdd"));
            }
            // The package file and its record are removed only after a successful install.
            if (Setting("IsDelete") == "true")
            {
                File.Delete(file);
                lock (_Lock)
                {
                    RemoveFileNode(id);
                    SaveXml();
                }
            }
            return soft;
        }

        /// <summary>
        /// 卸载 dir 中安装的软件: 它的卸载步骤 (setup.sh uninstall), 卸载信息, 文件
        /// </summary>
        public void UnInstall(string id, string dir)
        {
            string output;
            string setup = Path.Combine(dir, "setup.sh");
            // A failing uninstall step throws before the registry entry or the folder is touched.
            if (File.Exists(setup) && Run("sh", "\"" + setup + "\" uninstall", out output) != 0)
            {
                throw new Exception(id + " 卸载失败: " + output);
            }
            // With false, a missing key is not an error.
            Registry.LocalMachine.DeleteSubKeyTree(UninstallKey + id, false);
            // The recursive delete removes the whole install folder.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// 运行命令, 返回退出码和输出; pwd 经 MYSQL_PWD 交给 MySQL 的客户端程序
        /// </summary>
        public static int Run(string file, string args, out string output, string pwd = null)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file, args);
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            if (pwd != null)
            {
                // The password is set only in this child's environment, not on its command line.
                psi.EnvironmentVariables["MYSQL_PWD"] = pwd;
            }
            using (Process p = Process.Start(psi))
            {
                // Standard error is read asynchronously while standard output is read to the end,
                // so neither full pipe can stall the child. The output is stdout followed by
                // stderr.
                var error = p.StandardError.ReadToEndAsync();
                output = p.StandardOutput.ReadToEnd() + error.Result;
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        /// <summary>
        /// sc (服务控制管理器) 的命令 command 作用于服务 service: 返回退出码, output 为 sc 的输出
        /// </summary>
        public static int Sc(string command, string service, out string output)
        {
            // The service name is quoted so a name with spaces stays one argument.
            return Run("sc", command + " \"" + service + "\"", out output);
        }

        /// <summary>
        /// 服务 service 的 BINARY_PATH_NAME (sc qc), 没有此服务则为空
        /// </summary>
        public static string BinaryPath(string service)
        {
            string output;
            Sc("qc", service, out output);
            // Group 1 is empty when no BINARY_PATH_NAME line appears, so an unknown service yields
            // empty text; sc's exit code is ignored. The dot stops at a newline, and Trim drops a
            // trailing carriage return.
            return Regex.Match(output, @"BINARY_PATH_NAME\s*:\s*(.*)").Groups[1].Value.Trim();
        }

        /// <summary>
        /// 资源中心软件列表中的软件: Id, Name, Version, Publisher, Service, Url
        /// </summary>
        private static XmlElement Soft(string id)
        {
            XmlDocument list = new XmlDocument();
            // The list is fetched afresh on every call.
            list.Load(SoftListUrl);
            foreach (XmlElement soft in list.DocumentElement.SelectNodes("Soft"))
            {
                if (soft.GetAttribute("Id") == id)
                {
                    return soft;
                }
            }
            // An unknown id throws instead of returning null.
            throw new ArgumentException("资源中心没有此软件: " + id);
        }

        public string GetPathById(string id)
        {
            lock (_Lock)
            {
                XmlElement file = FileNode(id);
                return file == null ? "" : file.GetAttribute("Path");
            }
        }

        /// <summary>
        /// 记录下载的文件 (同一ID只留一个), 由 SaveXml 保存
        /// </summary>
        public void AppendFileNode(string id, string path)
        {
            lock (_Lock)
            {
                // Removing first keeps at most one File element per id.
                RemoveFileNode(id);
                XmlElement file = Doc.CreateElement("File");
                file.SetAttribute("Id", id);
                file.SetAttribute("Path", path);
                Doc.DocumentElement.AppendChild(file);
            }
        }

        public void SaveXml()
        {
            lock (_Lock)
            {
                (_Doc ?? Doc).Save(FilePath);
                // Recording the new write time keeps the Doc getter from rereading the file just
                // written.
                _Loaded = File.GetLastWriteTimeUtc(FilePath);
            }
        }

        private static XmlElement FileNode(string id)
        {
            foreach (XmlElement file in Doc.DocumentElement.SelectNodes("File"))
            {
                if (file.GetAttribute("Id") == id)
                {
                    return file;
                }
            }
            return null;
        }

        private static void RemoveFileNode(string id)
        {
            XmlElement file = FileNode(id);
            if (file != null)
            {
                // Only the first File element with this id is removed.
                file.ParentNode.RemoveChild(file);
            }
        }
    }
}
