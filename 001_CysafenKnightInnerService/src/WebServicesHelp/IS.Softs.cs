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
        public bool WebSvrExist(WebSvrType type) { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
        public bool IsUsedPort(int port) { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
        public void SoftsInstall(WebSvrType type, ArrayList names, string path, int port, object state) { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
        public void SoftsUnInstall(WebSvrType type, ArrayList names, bool withServer) { throw new NotImplementedException("Resource center: downloads, software packages and their install"); }
    }
}
