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
        public bool AdminLogin(string name, string pwd) { throw new NotImplementedException("Accounts, login and the panel's own pages"); }
        public bool AdminEdit(string name, string newPwd) { throw new NotImplementedException("Accounts, login and the panel's own pages"); }
        public void SystemReboot() { throw new NotImplementedException("Accounts, login and the panel's own pages"); }
    }
}
