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
        public bool MsSQLExist() { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
        public bool MsSQLState() { throw new NotImplementedException("MSSQL: the database pages and DbService's MSSQL methods, written for real"); }
    }
}
