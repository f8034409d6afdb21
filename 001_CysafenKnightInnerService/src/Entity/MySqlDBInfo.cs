/*
 * MySQL connection settings that MySqlConfig tests with MysqlHelper.Open and then saves with
 * SetDBInfo.
 */
namespace Cysafen.Knight.Entity
{
    public class MySqlDBInfo
    {
        public string Server { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
        public string Nick { get; set; }
    }
}
