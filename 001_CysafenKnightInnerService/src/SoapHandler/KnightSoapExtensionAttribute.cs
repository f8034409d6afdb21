/*
 * Marks a web method so ASP.NET runs KnightSoapExtension on its SOAP messages; ExtensionType names
 * that class, and Priority defaults to 1 but can be set on the attribute.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Configuration;
using log4net;

namespace Cysafen.Knight.InnerService.SoapHandler
{
    [AttributeUsage(AttributeTargets.Method)]
    public class KnightSoapExtensionAttribute : SoapExtensionAttribute
    {
        private int _Priority = 1;

        public override Type ExtensionType
        {
            get { return typeof(KnightSoapExtension); }
        }

        public override int Priority
        {
            get { return _Priority; }
            set { _Priority = value; }
        }
    }
}
