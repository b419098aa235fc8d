// Stand-in for the account site that an account transfer signs in with (a sign-in service, not rebuilt): its sign-in page
// hands the game a code, and its token call answers the tokens of the account that the code names.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace Server
{
	/// <summary>
	/// POST base_url + "oauth/token" with the plain form grant_type, code, client_id, client_secret, redirect_uri answers
	/// the plain JSON {access_token, expires_in, id_token, refresh_token, token_type}. A code names one account: the
	/// same code gives the same access token, on whatever device it is used.
	/// </summary>
	public sealed class AccountSite : IDisposable
	{
		const int EXPIRES_IN = 3600;	//!< seconds a token is good for

		readonly HttpListener listener_ = new HttpListener();

		public string base_url { get; }

		AccountSite(int port)
		{
			base_url = "http://127.0.0.1:" + port + "/";
			listener_.Prefixes.Add(base_url);
			listener_.Start();
			new Thread(Serve) { IsBackground = true, Name = "AccountSite" }.Start();
		}

		/// <summary>
		/// Starts the site in this process on a free port.
		/// </summary>
		public static AccountSite Start()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return new AccountSite(port);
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
				string code = null;
				string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
				foreach (string pair in body.Split('&'))
				{
					int eq = pair.IndexOf('=');
					if (eq > 0 && pair.Substring(0, eq) == "code") code = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
				}
				if (ctx.Request.Url.AbsolutePath.TrimStart('/') != "oauth/token" || string.IsNullOrEmpty(code))
				{
					ctx.Response.StatusCode = 400;
					ctx.Response.Close();
					continue;
				}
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
		}
	}
}
