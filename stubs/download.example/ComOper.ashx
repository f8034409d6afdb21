<%@ WebHandler Language="C#" Class="ComOper" %>
// Stands in for the vendor's http://download.example/ComOper.ashx, which receives the panel's
// heartbeat (act=Report) and its log (act=LogStatistics): appends each post to runtime/vendor/ComOper.log.
using System;
using System.IO;
using System.Web;

public class ComOper : IHttpHandler
{
    public void ProcessRequest(HttpContext context)
    {
        string dir = Path.Combine(context.Request.PhysicalApplicationPath, "../../runtime/vendor");
        Directory.CreateDirectory(dir);
        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
        File.AppendAllText(Path.Combine(dir, "ComOper.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + body + "\n");
        context.Response.Write("true");
    }

    public bool IsReusable { get { return false; } }
}
