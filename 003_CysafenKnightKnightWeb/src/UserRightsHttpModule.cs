/*
 * Sends requests without a logged-in session user to Login.aspx. It runs once session state is
 * available and only for handlers that use session. The lower-cased last segment of the path is
 * checked against a list of pages that skip the check, and login.aspx plus any name containing
 * login.ashx also pass.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace Cysafen.Knight.KnightWeb
{
    public class UserRightsHttpModule : IHttpModule
    {
        #region IHttpModule Members

        public void Init(HttpApplication context)
        {
            context.AcquireRequestState += new EventHandler(context_AcquireRequestState);
        }

        private void context_AcquireRequestState(object sender, EventArgs e)
        {
            HttpApplication app = (HttpApplication)sender;
            HttpContext context = app.Context;

            // Session is available only for these handlers, so requests to other handlers pass
            // without a check.
            if (context.Handler is IRequiresSessionState ||
                context.Handler is IReadOnlySessionState)
            {
                string path = context.Request.FilePath.ToLower();
                path = path.StartsWith("/") ? path : "/" + path;
                // For example, "/SiteManager/View.aspx" becomes "view.aspx". The folder is
                // ignored, so a page of the same name in any folder matches the list.
                path = path.Substring(path.LastIndexOf("/") + 1);


                if (path.Equals("databackup1.aspx")
                    || path.Equals("databackup2.aspx")
                    || path.Equals("sitemonitor.aspx")
                    || path.Equals("mutualbackup1.aspx")
                    || path.Equals("mutualbackup2.aspx")
                    || path.Equals("servermonitor.aspx")
                    )
                {
                    return;
                }


                // Response.Redirect ends the request, so the protected page does not run.
                if (!path.Equals("login.aspx") && path.IndexOf("login.ashx") == -1 && context.Session["UserName"] == null)
                {
                    context.Response.Redirect("~/Login.aspx");
                }
            }
        }

        /// <summary>
        /// The module holds no resources, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
