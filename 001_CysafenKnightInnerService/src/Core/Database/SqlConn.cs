/*
 * Tests whether the saved MSSQL settings can reach the server by opening a connection to master;
 * any exception, whether from bad settings or a stopped service, yields false.
 */
using System;
using System.Data.SqlClient;

namespace Cysafen.Knight.Core.Database
{
    public class SqlConn
    {
        /// <summary>
        /// 用保存的设置能否连上 mssql
        /// </summary>
        public static bool ConnSql()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(SqlHelper.ConnString("master")))
                {
                    conn.Open();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
