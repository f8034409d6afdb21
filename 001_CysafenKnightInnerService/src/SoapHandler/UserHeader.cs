/*
 * Defines the SOAP header carrying a user name and password; ResourcesCenter binds it to its _Uh
 * field on incoming calls.
 */
using System.Web.Services.Protocols;

namespace Cysafen.Knight.InnerService.SoapHandler
{
    public class UserHeader : SoapHeader
    {
        private string _UserName;

        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        private string _Password;

        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }
    }
}
