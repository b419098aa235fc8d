// Stand-in for the account site that an account transfer signs in with (a sign-in service, not rebuilt): its sign-in page
// takes an account's name and sends the game back a code, and its token call answers the tokens of the account that the
// code names. The server stand-in's program starts it beside the game server (Program.StartAccountSite).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace Server
{
	/// <summary>
	/// GET base_url + "oauth/authorize?...&amp;state=S&amp;redirect_uri=R..." answers the sign-in page: a form of the field
	/// account and the button sign_in, sent back to the same address, which answers a redirect to R?code=C&amp;state=S, C the
	/// account's name. POST base_url + "oauth/token" with the plain form grant_type, code, client_id, client_secret,
	/// redirect_uri answers the plain JSON {access_token, expires_in, id_token, refresh_token, token_type}. A code names one
	/// account: the same code gives the same access token, on whatever device it is used.
	/// </summary>
	public sealed class AccountSite : IDisposable
	{
		const int EXPIRES_IN = 3600;	//!< seconds a token is good for
		const string SIGN_IN_PAGE = "<html><head><title>Sign in</title></head><body><form method=\"post\">Account <input type=\"text\" name=\"account\"> <input type=\"submit\" name=\"sign_in\" value=\"Sign in\"></form></body></html>";

		readonly HttpListener listener_ = new HttpListener();

		public string base_url { get; }

		public AccountSite(int port)
		{
			base_url = "http://127.0.0.1:" + port + "/";
			listener_.Prefixes.Add(base_url);
			listener_.Start();
			new Thread(Serve) { IsBackground = true, Name = "AccountSite" }.Start();
		}

		public void Dispose()
		{
			if (listener_.IsListening) listener_.Stop();
			listener_.Close();
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = listener_.GetContext(); }
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
				string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
				Dictionary<string, string> form = Pairs(new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd());
				Console.WriteLine("account site: " + ctx.Request.HttpMethod + " " + path);
				if (path == "oauth/authorize" && ctx.Request.HttpMethod == "GET")
				{
					ctx.Response.ContentType = "text/html; charset=utf-8";
					ctx.Response.Close(Encoding.UTF8.GetBytes(SIGN_IN_PAGE), false);
				}
				else if (path == "oauth/authorize")
				{
					Dictionary<string, string> query = Pairs(ctx.Request.Url.Query.TrimStart('?'));
					ctx.Response.Redirect(query.GetValueOrDefault("redirect_uri") + "?code=" + Uri.EscapeDataString(form.GetValueOrDefault("account", string.Empty))
						+ "&state=" + query.GetValueOrDefault("state"));
					ctx.Response.Close();
				}
				else if (path == "oauth/token" && !string.IsNullOrEmpty(form.GetValueOrDefault("code")))
				{
					string code = form["code"];
					var tokens = new JsonObject
					{
						["access_token"] = "access-" + code,
						["expires_in"] = EXPIRES_IN,
						["id_token"] = "id-" + code,
						["refresh_token"] = "refresh-" + code,
						["token_type"] = "Bearer",
					};
					ctx.Response.ContentType = "application/json; charset=utf-8";
					ctx.Response.Close(Encoding.UTF8.GetBytes(tokens.ToJsonString()), false);
				}
				else
				{
					ctx.Response.StatusCode = 400;
					ctx.Response.Close();
				}
			}
		}

		/// <summary>
		/// A form's or query's "k1=v1&amp;k2=v2", URL-decoded.
		/// </summary>
		static Dictionary<string, string> Pairs(string text)
		{
			var pairs = new Dictionary<string, string>();
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0) pairs[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return pairs;
		}
	}
}
