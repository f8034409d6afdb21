using Cysafen.Knight.InnerService;

namespace Cysafen.Knight.WebServicesHelp
{
    /// <summary>
    /// 网页端在本进程内调用 DbService
    /// </summary>
    public class DB : DbService
    {
    }
}
