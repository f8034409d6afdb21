/*
 * Provides a read-only date text box that opens a client-side calendar script on focus. The
 * selected date is kept in ViewState as Value. It is written into the box as yyyy-MM-dd at render
 * time and parsed back from the posted text on postback.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
namespace Cysafen.Knight.KnightWeb.Controls
{
    [
       DefaultProperty("Value"),    
       ToolboxData("<{0}:Calendar runat=\"server\"></{0}:Calendar>")
     ]
    public class Calendar : TextBox, IPostBackDataHandler,INamingContainer
    {
        #region property region
        public DateTime Value
        {
            get
            {
                // With nothing stored yet, each read returns the current time, so an unset control
                // shows today's date.
                if (this.ViewState["Value"] == null)
                    return DateTime.Now;
                return (DateTime)this.ViewState["Value"];
            }

            set
            {
                this.ViewState["Value"] = value;
            }
        }
        #endregion

        protected override void OnInit(EventArgs e)
        {
            // Registers the script include under the key "Calendar" so that several calendars on
            // one page share one script reference.
            if (!this.Page.ClientScript.IsClientScriptBlockRegistered("Calendar"))
            {
                this.Page.ClientScript.RegisterClientScriptInclude("Calendar", this.Page.ResolveUrl("~/Js/CalendarControl.js"));
            }
            base.OnInit(e);
        }
        protected override void Render(HtmlTextWriter writer)
        {
            // Text is rebuilt from Value on every render, so posted text shows again only after
            // LoadPostData has copied it into Value.
            Text = Value.ToString("yyyy-MM-dd");
            base.Attributes.Add("onfocus", "new Calendar().show(this);");
            this.ReadOnly = true;
            base.Render(writer); 
        }

        /// <summary>
        /// Re-implementing the interface makes ASP.NET call this method instead of TextBox's own
        /// postback handling.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            string presentValue = postCollection[postDataKey];
            Text = presentValue;
            // DateTime.Parse throws on empty or unparsable text; for example "2-30" never reaches
            // the comparison. A changed date returns true, which asks for
            // RaisePostDataChangedEvent.
            if (Value != DateTime.Parse(presentValue))
            {
                Value = DateTime.Parse(presentValue);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Because this method is empty, no change event is raised even when LoadPostData reports a
        /// new date.
        /// </summary>
        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            //do nothing
        }

    }
}
