using System.Net;
using Xunit;

namespace Knight.Tests
{
    public class HostingTests
    {
        [Fact]
        public void PageWithoutSessionRedirectsToLogin()
        {
            using (HttpWebResponse resp = new Panel().Send("/DatabaseManager/Tips.aspx?tips=hello"))
            {
                Assert.Equal(HttpStatusCode.Found, resp.StatusCode);
                Assert.EndsWith("/Login.aspx", resp.Headers["Location"]);
            }
        }

        [Fact]
        public void DbServiceDescribesItsWebMethods()
        {
            string wsdl = new Panel().Get("/InnerService/DbService.asmx?wsdl");
            Assert.Contains("<wsdl:operation name=\"GetBackupList\">", wsdl);
            Assert.Contains("<wsdl:operation name=\"GetMaxId\">", wsdl);
        }
    }
}
