namespace Cysafen.Knight.WebServicesHelp
{
    public partial class IS
    {
        /// <summary>
        /// MSSQLSERVER 服务是否存在 (sc query)
        /// </summary>
        public bool MsSQLExist()
        {
            return ScQuery("MSSQLSERVER", "SERVICE_NAME");
        }

        /// <summary>
        /// MSSQLSERVER 服务是否在运行
        /// </summary>
        public bool MsSQLState()
        {
            return ScQuery("MSSQLSERVER", "RUNNING");
        }
    }
}
