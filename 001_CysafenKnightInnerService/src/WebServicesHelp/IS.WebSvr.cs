using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Cysafen.Knight.Core;
using Cysafen.Knight.Core.Common.Utility.IPsec;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.WebServicesHelp
{
    public partial class IS
    {
        public bool ExistIIS() { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public string WebSvrVer(WebSvrType type) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public int WebSvrPort(WebSvrType type) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public bool WebSvrPortEdt(WebSvrType type, int port) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public bool WebSvrStatus(WebSvrType type) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public bool WebSvrStart(WebSvrType type) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public bool WebSvrStop(WebSvrType type) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public bool WebSvrRestart(WebSvrType type) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public string DefDocument(WebSvrType type) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public bool DefDocumentEdt(WebSvrType type, string docs) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public string[] DotNetVer() { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public ArrayList Sites(WebSvrType type) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public WebSiteInfo SiteInfo(WebSvrType type, string siteName) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public bool SiteEdt(WebSvrType type, string siteName, WebSiteInfo info) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public bool PhpExist(WebSvrType type) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public string PhpRootPath(WebSvrType type) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public string PhpVersion(WebSvrType type) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public bool PhpMyAdminExist(WebSvrType type) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public string PhpMyAdminPath(WebSvrType type) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public string PhpMyAdminVersion() { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public string ZendVer(WebSvrType type) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public bool FtpExist() { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public string FtpVer() { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public string FtpPath() { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
        public bool AddFTPUser(string ftpUser, string ftpPwd, int diskQuota, string documentRoot) { throw new NotImplementedException("Web servers and sites: IIS, Apache, Nginx, PHP, FTP and the site pages"); }
    }
}
