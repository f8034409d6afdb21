/*
 * Maps each spelling of the two database kinds to one value: 0 for the MySql names and 1 for the
 * MsSql names.
 */
namespace Cysafen.Knight.Core
{
    public enum DatabaseType
    {
        MySql = 0,
        MySQL = 0,
        MsSql = 1,
        MSSQL = 1,
        MsSQL = 1
    }
}
