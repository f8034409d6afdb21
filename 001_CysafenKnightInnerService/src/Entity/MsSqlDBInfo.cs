/*
 * Server address and login for a Microsoft SQL Server connection.
 */
namespace Cysafen.Knight.Entity
{
    public class MsSqlDBInfo
    {
        public string Server { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
