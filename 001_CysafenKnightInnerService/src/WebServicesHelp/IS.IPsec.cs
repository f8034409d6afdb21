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
        public List<IpsecFilter> ReloadFilterList(bool isBlack) { throw new NotImplementedException("IP security policy and the desktop console"); }
        public bool PolicyIsActivated(bool isBlack) { throw new NotImplementedException("IP security policy and the desktop console"); }
        public string usedPolicy(string type) { throw new NotImplementedException("IP security policy and the desktop console"); }
        public bool StopPolicy(string policyName) { throw new NotImplementedException("IP security policy and the desktop console"); }
        public bool AddFilter(IpsecFilter filter) { throw new NotImplementedException("IP security policy and the desktop console"); }
        public bool DeleteFilter(string filterList, string srcAddr, string dstPort, string dstAddr) { throw new NotImplementedException("IP security policy and the desktop console"); }
    }
}
