/*
 * Exposes an ASMX SOAP service through which a client starts, pauses, resumes and stops software
 * downloads, reads or clears per-thread messages, manages download settings, runs installs and
 * edits and saves an XML record of files. Nearly every web method logs and then forwards to one
 * static Downloads instance, so state is shared across requests even though ASP.NET builds a new
 * service object per call. A download runs on a background thread named after the software ID, and
 * that name is the key later passed back to the pause, resume, stop and message methods.
 */
using System.IO;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Threading;
using System.Xml.XPath;
using Cysafen.Knight.Core;
using Cysafen.Knight.Core.ResourcesCenter;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Web.Configuration;
using System.Reflection;
using log4net;
using Cysafen.Knight.InnerService.SoapHandler;

namespace Cysafen.Knight.InnerService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class ResourcesCenter : System.Web.Services.WebService
    {
        /// <summary>
        /// Static so that a download started by one request can be paused, resumed or stopped by
        /// later requests, each of which gets a fresh ResourcesCenter object.
        /// </summary>
        private static readonly Downloads _Down = new Downloads();
        private ILog log4 = Log.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Target named by every SoapHeader attribute below; the framework fills it from the
        /// incoming header before the web method runs.
        /// </summary>
        public UserHeader _Uh;

        /// <summary>
        /// 获取资源服务中心的地址是哪里
        /// </summary>
        [WebMethod(Description = "获取资源中心地址，需要统一web端和winform端的统一下载方法。")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        public string GetResourceCenter()
        {
            log4.Info("获取资源中心地址，需要统一web端和winform端的统一下载方法");
            return "http://files.example/SoftList.aspx";
        }

        /// <summary>
        /// 清除缓存的信息内容
        /// </summary>
        [WebMethod(Description ="清除缓存的信息内容")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        public void ClearMsg(string thName)
        {
            log4.Info("清除缓存的信息内容");
            // A null or empty name is ignored rather than passed to GlobalEvent.
            if (!string.IsNullOrEmpty(thName))
            {
                GlobalEvent.ClearMsg(thName);
            }
        }

        /// <summary>
        /// 通过线程名来获取缓存内容
        /// </summary>
        /// <param name="thName">线程名</param>
        [WebMethod(Description = "通过线程名来获取缓存内容")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        public string GetMsg(string thName)
        {
            // Unlike ClearMsg, the name is forwarded without a null or empty check.
            return GlobalEvent.GetMsg(thName);
        }

        /// <summary>
        /// 调用服务下载软件
        /// </summary>
        /// <param name="softId">软件ID</param>
        [WebMethod(Description = "下载软件")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        public string StartDownloadSoft(string softId)
        {
            log4.Info("下载软件");
            // Stops any download already keyed by this ID before a new thread takes the same name,
            // so one ID maps to one running download; the false result for an empty ID is ignored
            // and the thread still starts.
            StopSoftDownload(softId);
            Thread th = new Thread(this.SoftDownload);
            // The thread name is the handle the client later passes back as thName; it must be set
            // before Start, and the same value is returned.
            th.Name = softId;
            th.Start(softId);
            // Returns once the thread has started; the download itself continues in the
            // background.
            return th.Name;
        }

        /// <summary>
        /// Thread entry point; the parameter is object because the thread is started with the ID
        /// through a parameterized start.
        /// </summary>
        private void SoftDownload(object softId)
        {
            //删除线程信息
            GlobalEvent.SetMsg("");
            // With a null or empty ID the thread has nothing to do and ends right away.
            if (softId != null && !string.IsNullOrEmpty(softId.ToString()))
            {
                _Down.SoftDownload(softId.ToString());
            }
        }

        /// <summary>
        /// 暂停下载
        /// </summary>
        [WebMethod(Description = "暂停下载")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        public bool PauseSoftDownload(string thName)
        {
            log4.Info("暂停下载");
            // Null or empty names return false without reaching the download manager; Resume and
            // Stop use the same guard.
            if(string.IsNullOrEmpty(thName))
            {
                return false;
            }
            return _Down.PauseSoftDownload(thName);
        }

        /// <summary>
        /// 继续下载
        /// </summary>
        [WebMethod(Description = "继续下载")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        public bool ResumeSoftDownload(string thName)
        {
            log4.Info("继续下载");
            if (string.IsNullOrEmpty(thName))
            {
                return false;
            }
            return _Down.ResumeSoftDownload(thName);
        }

        /// <summary>
        /// 停止下载
        /// </summary>
        [WebMethod(Description = "停止下载")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        public bool StopSoftDownload(string thName)
        {
            log4.Info("停止下载");
            if (string.IsNullOrEmpty(thName))
            {
                return false;
            }
            return _Down.StopSoftDownload(thName);
        }

        /// <summary>
        /// 停止所有的软件下载
        /// </summary>
        [WebMethod(Description = "停止所有的软件下载")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        public bool StopSoftDownloads()
        {
            log4.Info("停止所有的软件下载");
            return _Down.StopSoftDownloads();
        }

        /// <summary>
        /// 获取下载的设置信息
        /// </summary>
        [WebMethod(Description = "获取下载的配置信息")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        public string GetDownloadSettings()
        {
            // This method and SetDownloadSettings carry no KnightSoapExtension attribute, so that
            // extension is not applied to them.
            log4.Info("获取下载的配置信息");
            return _Down.GetDownloadSettings();
        }

        /// <summary>
        /// 设置下载配置的默认值
        /// </summary>
        /// <param name="defaultPath">默认的下载位置</param>
        /// <param name="isInstall">是否立即安装</param>
        /// <param name="isDelete">下载之后是否删除</param>
        [WebMethod(Description = "设置默认的下载位置，软件是否立即安装或者手动安装，软件下载之后是否立即删除还是不删除")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        public void SetDownloadSettings(string defaultPath, string isInstall, string isDelete)
        {
            log4.Info("设置默认的下载位置，软件是否立即安装或者手动安装，软件下载之后是否立即删除还是不删除");
            // The install and delete flags arrive as strings and are passed on unparsed.
            _Down.SetDownloadSettings(defaultPath,isInstall,isDelete);
        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="dirPath">文件夹路径</param>
        [WebMethod(Description = "创建文件夹")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        public void CreateDir(string dirPath)
        {
            log4.Info("创建文件夹");
            // Acts on the server's file system at whatever path the caller sends, and
            // CreateDirectory also makes any missing parent directories. A null path makes Exists
            // return false but CreateDirectory throw, which reaches the client as a SOAP fault.
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
        }

        /// <summary>
        /// 执行安装
        /// </summary>
        /// <param name="id">软件的ID</param>
        [WebMethod(Description = "执行安装程序")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        public string SoftInstallStart(string id)
        {
            log4.Info("执行安装程序");
            // The ID is passed on with no empty check, unlike the pause and stop methods.
            return _Down.SoftInstallStart(id);
        }

        /// <summary>
        /// 通过ID来获取文件的路径
        /// </summary>
        /// <param name="id">软件的ID</param>
        [WebMethod(Description = "根据id获取路径")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        public string GetPathById(string id)
        {
            log4.Info("根据id获取路径");
            return _Down.GetPathById(id);
        }

        /// <summary>
        /// 添加"file"节点
        /// </summary>
        [WebMethod(Description = "添加File节点")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        public void AppendFileNode(string id, string path)
        {
            log4.Info("添加File节点");
            // Both values must be non-empty; otherwise the call does nothing and, returning void,
            // reports nothing.
            if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(path))
            {
                _Down.AppendFileNode(id, path);
            }
        }

        /// <summary>
        /// 保存XML文档
        /// </summary>
        [WebMethod(Description = "保存XML")]
        [SoapHeader("_Uh", Direction = SoapHeaderDirection.In)]
        [KnightSoapExtension]
        public void SaveXml()
        {
            log4.Info("保存XML");
            _Down.SaveXml();
        }
    }
}
