using System;

namespace Cysafen.Knight.Core.ResourcesCenter
{
    public class Downloads
    {
        public void SoftDownload(string softId) { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
        public bool PauseSoftDownload(string thName) { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
        public bool ResumeSoftDownload(string thName) { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
        public bool StopSoftDownload(string thName) { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
        public bool StopSoftDownloads() { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
        public string GetDownloadSettings() { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
        public void SetDownloadSettings(string defaultPath, string isInstall, string isDelete) { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
        public string SoftInstallStart(string id) { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
        public string GetPathById(string id) { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
        public void AppendFileNode(string id, string path) { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
        public void SaveXml() { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
    }
}
