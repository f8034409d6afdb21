/*
 * Handles an "act" request and answers with a plain-text, JSON-like string. Only "login" does any
 * work; any other action returns the default unknown-error message. A login is refused early if
 * the name matches the single name held in Application state. Otherwise it is checked against the
 * configured MAC address and then the admin credentials. Success stores the name in both Session
 * and Application state, while failure or an exception leaves a failure message.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using log4net;
using Cysafen.Knight.InnerService;


namespace Cysafen.Knight.KnightWeb.Ashx
{
    /// <summary>
    /// login 的摘要说明
    /// </summary>
    public class login : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context) {
            context.Response.ContentType = "text/plain";

            HttpRequest request = context.Request;
            HttpResponse response = context.Response;

            string action = request["act"].ToLower().Trim();
            // Default reply, kept when the action is not "login" or when the try block throws
            // before a new value is assigned.
            string jsonstr = "{success:false,msg:'未知错误!'}";
            switch (action) {

                case "login":

                    #region login

                    string username = context.Request["loginId"].Trim();
                    // Application state is shared by every session and holds one name at a time,
                    // so a second login with that same name is refused until the value changes.
                    if (username.Equals(context.Application["UserName"])) {
                        jsonstr = "{success:false,msg:'用户" + username + "已经登录，不能重复登录!'}";
                        context.Response.Write(jsonstr);
                        return;
                    }
                    string password = context.Request["password"].Trim();

                    string mac = context.Request["mac"].Trim();

                    try {
                        string strMac = Configuration.GetMAC();
                        // An empty configured MAC turns this check off; otherwise the posted mac
                        // must match it exactly.
                        if (!string.IsNullOrEmpty(strMac) && !strMac.Equals(mac)) {
                            jsonstr = "{success:false,msg:'MAC地址错误！'}";
                            response.Write(jsonstr);
                            return;
                        }

                        bool isLogin = InnerSvrCls.Instance.AdminLogin(username, password);
                        ILog log = LogManager.GetLogger(typeof(login));
                        // The logger is configured before writing and its repository is shut down
                        // after, on every login attempt.
                        log4net.Config.XmlConfigurator.Configure();
                        if (isLogin) {
                            log.Info(string.Format("[{0}]-->登录成功", username));
                        } else {
                            log.Warn(string.Format("[{0}]-->尝试登录", username));
                        }
                        log.Logger.Repository.Shutdown();
                        // Session and Application state are set only after the log entry is
                        // written, and only on success.
                        if (isLogin) {
                            context.Session["UserName"] = username;
                            context.Application["UserName"] = username;
                        }

                        jsonstr = (isLogin ? "{success:true}" : "{success:false,msg:'帐号或者密码输入错误,请重新输入!'}");
                    } catch (Exception) {
                        // On any exception the session name is cleared and the reply stays the
                        // default unknown-error text.
                        context.Session.Remove("UserName");
                    }

                    #endregion

                    break;

                default:

                    break;
            }
            response.Write(jsonstr);
        }

        public bool IsReusable {
            get {
                return false;
            }
        }
    }
}
