/*
 * Checks behaviour that needs no login: protected pages and handlers answer a request without a
 * session with a 302 to Login.aspx, and DbService's WSDL lists its web methods.
 */
using System.Net;
using Xunit;

namespace Knight.Tests
{
    public class HostingTests
    {
        [Theory]
        [InlineData("/DatabaseManager/Tips.aspx?tips=hello")]
        [InlineData("/Ashx/SystemTools.ashx?opr=services&start=0&limit=10")]
        public void PageWithoutSessionRedirectsToLogin(string path)
        {
            using (HttpWebResponse resp = new Panel().Send(path))
            {
                // Checking for Found relies on Send returning the redirect rather than following
                // it.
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
