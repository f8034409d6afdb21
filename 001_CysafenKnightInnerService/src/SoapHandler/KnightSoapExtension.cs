using System;
using System.Web.Services.Protocols;

namespace Cysafen.Knight.InnerService.SoapHandler
{
    public class KnightSoapExtension : SoapExtension
    {
        public override object GetInitializer(Type serviceType) { return null; }
        public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute) { return null; }
        public override void Initialize(object initializer) { }
        public override void ProcessMessage(SoapMessage message)
        {
            throw new NotImplementedException("Accounts, login and the panel's own pages");
        }
    }
}
