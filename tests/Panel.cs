/*
 * Drives the running web panel over HTTP for tests, sharing one cookie container across every
 * request so a login session carries into later calls. Send builds each request, and Get, Post and
 * Read turn the response into UTF-8 text. PostBack fetches a page first, then posts it back with
 * the page's own text and hidden inputs added to the caller's fields. Soap wraps a call in a SOAP
 * 1.1 envelope for an InnerService asmx endpoint. LoggedIn is the usual start, and Dispose logs
 * that session out.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Knight.Tests
{
    /// <summary>
    /// A browser of the running panel: keeps the session cookie, follows no redirect, posts forms
    /// with the page's __VIEWSTATE and __EVENTVALIDATION.
    /// </summary>
    public class Panel : IDisposable
    {
        public static readonly string Root = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("KNIGHT_PORT") ?? "52188");
        /// <summary>
        /// Holds the session cookie that login sets, so later requests are sent as the logged-in
        /// user.
        /// </summary>
        private readonly CookieContainer _Cookies = new CookieContainer();

        /// <summary>A panel logged in as the administrator; Dispose logs out (one login per name at a time).</summary>
        public static Panel LoggedIn(string user = "admin", string pwd = "knight")
        {
            Panel p = new Panel();
            string r = p.Post("/Ashx/login.ashx?act=login", "loginId=" + user + "&password=" + Uri.EscapeDataString(pwd) + "&mac=");
            // Success is matched by this exact text; any other reply is thrown with that text as
            // the message.
            if (r != "{success:true}")
            {
                throw new InvalidOperationException(r);
            }
            return p;
        }

        public void Dispose()
        {
            Get("/Index.aspx?act=exit");
        }

        public HttpWebResponse Send(string path, string method = "GET", string body = null, string contentType = "application/x-www-form-urlencoded", string soapAction = null)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Root + path);
            req.Proxy = null;
            // Redirects are not followed, so a test sees the redirect response itself.
            req.AllowAutoRedirect = false;
            req.CookieContainer = _Cookies;
            req.Method = method;
            // The timeout is 300000 ms, which is five minutes.
            req.Timeout = 300000;
            if (soapAction != null)
            {
                req.Headers.Add("SOAPAction", soapAction);
            }
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                req.ContentType = contentType;
                using (Stream s = req.GetRequestStream())
                {
                    s.Write(bytes, 0, bytes.Length);
                }
            }
            try
            {
                return (HttpWebResponse)req.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // Error statuses such as 404 or 500 come back as ordinary responses. Failures with
                // no response, such as a refused connection, still throw.
                return (HttpWebResponse)ex.Response;
            }
        }

        public string Get(string path)
        {
            return Read(Send(path));
        }

        public string Post(string path, string form)
        {
            return Read(Send(path, "POST", form));
        }

        public static string Read(HttpWebResponse resp)
        {
            // Disposing the response releases its connection for the next request.
            using (resp)
            using (StreamReader r = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
            {
                return r.ReadToEnd();
            }
        }

        /// <summary>Posts back the page at path as a browser would: its text and hidden fields, under the given fields (name=value&amp;...).</summary>
        public string PostBack(string path, string fields)
        {
            string page = Get(path);
            StringBuilder form = new StringBuilder(fields);
            foreach (Match m in Regex.Matches(page, "<input[^>]*type=\"(text|hidden)\"[^>]*>"))
            {
                string name = Regex.Match(m.Value, " name=\"([^\"]*)\"").Groups[1].Value;
                // The leading "&" makes the check match whole names only. For fields "ax=1", the
                // name "x" is not skipped, because "&ax=1" does not contain "&x=".
                if (("&" + fields).Contains("&" + name + "="))
                {
                    continue;  // given by the caller, e.g. __EVENTTARGET of a LinkButton
                }
                // A value written without a double-quoted attribute becomes an empty string.
                string value = WebUtility.HtmlDecode(Regex.Match(m.Value, " value=\"([^\"]*)\"").Groups[1].Value);
                form.Append("&").Append(Uri.EscapeDataString(name)).Append("=").Append(Uri.EscapeDataString(value));
            }
            return Post(path, form.ToString());
        }

        /// <summary>Calls a web method of the running InnerService with SOAP 1.1; header is the UserHeader or null.</summary>
        public string Soap(string service, string method, string args, string user = null, string pwd = null)
        {
            // With no user given, the envelope has no SOAP header.
            string header = user == null ? "" :
                "<soap:Header><UserHeader xmlns=\"http://tempuri.org/\"><UserName>" + user + "</UserName><Password>" + pwd + "</Password></UserHeader></soap:Header>";
            string body = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">" + header +
                "<soap:Body><" + method + " xmlns=\"http://tempuri.org/\">" + args + "</" + method + "></soap:Body></soap:Envelope>";
            // The SOAPAction header is sent in double quotes.
            return Read(Send("/InnerService/" + service + ".asmx", "POST", body, "text/xml; charset=utf-8", "\"http://tempuri.org/" + method + "\""));
        }
    }
}
