/*
 * Guards the web methods that carry this SOAP extension: once the request headers are
 * deserialized, the call goes ahead only if a UserHeader among them passes IS.AdminLogin. Without
 * such a header a SoapException with the client fault code is thrown, so the method body is not
 * run. No initializer state is used: both GetInitializer overloads return null and Initialize
 * ignores it.
 */
using System;
using System.Web.Services.Protocols;
using Cysafen.Knight.WebServicesHelp;

namespace Cysafen.Knight.InnerService.SoapHandler
{
    /// <summary>
    /// 标记了 KnightSoapExtension 的方法: 只有 UserHeader 为管理员帐号时才执行
    /// </summary>
    public class KnightSoapExtension : SoapExtension
    {
        public override object GetInitializer(Type serviceType)
        {
            return null;
        }

        public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute)
        {
            return null;
        }

        public override void Initialize(object initializer)
        {
        }

        public override void ProcessMessage(SoapMessage message)
        {
            // Every other stage passes through untouched; AfterDeserialize is the stage where
            // message.Headers holds the parsed headers.
            if (message.Stage != SoapMessageStage.AfterDeserialize)
            {
                return;
            }
            foreach (SoapHeader header in message.Headers)
            {
                UserHeader user = header as UserHeader;
                if (user != null && new IS().AdminLogin(user.UserName, user.Password))
                {
                    return;
                }
            }
            throw new SoapException("没有权限", SoapException.ClientFaultCode);
        }
    }
}
