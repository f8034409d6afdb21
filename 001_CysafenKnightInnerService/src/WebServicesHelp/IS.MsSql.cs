using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Cysafen.Knight.Core;
using Cysafen.Knight.Core.Database;
using Cysafen.Knight.Core.Common.Utility.IPsec;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.WebServicesHelp
{
    public partial class IS
    {
        /// <summary>
        /// MSSQLSERVER 服务是否存在 (sc query)
        /// </summary>
        public bool MsSQLExist()
        {
            string output;
            return MsSql.Service("query", out output) == 0 && output.Contains("SERVICE_NAME");
        }

        /// <summary>
        /// MSSQLSERVER 服务是否在运行
        /// </summary>
        public bool MsSQLState()
        {
            string output;
            return MsSql.Service("query", out output) == 0 && output.Contains("RUNNING");
        }
    }
}
