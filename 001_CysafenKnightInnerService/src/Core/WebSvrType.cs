/*
 * Three web servers, each with two names that share one value.
 */
namespace Cysafen.Knight.Core
{
    public enum WebSvrType
    {
        IIS = 0,
        IISSrv = 0,
        Apache = 1,
        ApacheSrv = 1,
        Nginx = 2,
        NginxSrv = 2
    }
}
