/*
 * Lets client script poll how long the user's ASP.NET session and forms-authentication ticket have
 * left. After session state is acquired, each request to a handler that uses session gets a
 * ".aspnetsession" cookie. The cookie holds the session expiry as milliseconds since 1970 UTC, or
 * 0 for a new session. At BeginRequest, a path ending in "/.formsauthticket" or "/.aspnetsession"
 * is answered at once with the ticket expiry or that cookie's value, uncached, and the request
 * ends there.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;

namespace Pelrobex.IManWebUI
{
	//user session auditor module
	public class AsynchronousSessionAuditorModule : IHttpModule
	{
		const string AspSessionAuditKey = ".aspnetsession";//session audit key
		const string FormsAuthAuditKey = ".formsauthticket";//forms auth key	
		public void Init(HttpApplication context)
		{
			context.BeginRequest += new EventHandler(HandleAuditRequest);//intercept all .formsauthticket and .aspnetsession requests
			context.PostAcquireRequestState += SetAuditBugs;//set .aspnetsession values
		}

		public void Dispose()
		{
		}

		static void SetAuditBugs(object sender, EventArgs e)
		{
			var app = (HttpApplication)sender;
			if (app.Context.Handler is IRequiresSessionState || app.Context.Handler is IReadOnlySessionState)
			{
				var cookie = new HttpCookie(AspSessionAuditKey);
				//if new session then value is empty, else get again actual session timeout
				var cookies = app.Context.Request.Headers["Cookie"];
				// The session counts as live only when the raw Cookie header names the session ID
				// cookie and the session is not new; otherwise the audit cookie is expired with
				// value 0.
				if (cookies != null && cookies.IndexOf("ASP.NET_SessionId") >= 0 && !app.Context.Session.IsNewSession)
				{
					app.Context.Session["__________SessionKicker"] = DateTime.Now;
					// With a 20-minute timeout the cookie expires 20 minutes 2 seconds from now,
					// and its value is that instant in milliseconds.
					cookie.Expires = DateTime.Now.AddMinutes(app.Session.Timeout).AddSeconds(2);
					cookie.Value = MilliTimeStamp(cookie.Expires).ToString();
				}
				else
				{
					//expire cookie for existing users redirected to login page
					cookie.Expires = DateTime.Now.AddDays(-30);
					cookie.Value = 0.ToString();
				}
				app.Response.Cookies.Add(cookie);
			}
		}

		static void HandleAuditRequest(object sender, EventArgs e)
		{
			HttpContext context = ((HttpApplication)sender).Context;
			// The match is on the lower-cased path plus query, so "/App/.AspNetSession" matches
			// but "/.aspnetsession?x=1" does not.
			var formsAuthReq = context.Request.Url.PathAndQuery.ToLower().EndsWith("/" + FormsAuthAuditKey);
			var userSessionReq = context.Request.Url.PathAndQuery.ToLower().EndsWith("/" + AspSessionAuditKey);
			if (!formsAuthReq && !userSessionReq)
			{
				return;
			}

			double cookieValue;
			if (formsAuthReq)
			{
				var authCookie = context.Request.Cookies[FormsAuthentication.FormsCookieName];
				if (authCookie != null)
				{
					cookieValue = MilliTimeStamp(FormsAuthentication.Decrypt(authCookie.Value).Expiration);
				}
				else
				{
					cookieValue = 0;
				}
			}
			else
			{
				var sessCookie = context.Request.Cookies[AspSessionAuditKey];
				cookieValue = sessCookie == null ? 0 : Convert.ToDouble(sessCookie.Value);
			}
			context.Response.Cache.SetExpires(DateTime.UtcNow.AddMinutes(-1));
			context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
			context.Response.Cache.SetNoStore();

			context.Response.Write(cookieValue.ToString());
			context.Response.Flush();
			context.Response.End();
		}

		//create millisecond timestamp from epoch date
		private static double MilliTimeStamp(DateTime TheDate)
		{
			var d1 = new DateTime(1970, 1, 1);
			var d2 = TheDate.ToUniversalTime();
			var ts = new System.TimeSpan(d2.Ticks - d1.Ticks);
			return ts.TotalMilliseconds;
		}
	}
}
