/*
 * Registers as an HTTP module, but Init attaches no event handlers, so it has no effect on
 * requests.
 */
using System.Web;
using System.Web.Security;
using System.Security.Principal;

namespace Cysafen.Knight.KnightWeb
{
    public class GlobalHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
        }

        public void Dispose() { }
    }
}
