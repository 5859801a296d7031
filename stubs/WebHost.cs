// Stand-in for the framework's web host, which is not here (and Debian's xsp4 does not start with this
// Mono): a console HttpListener on 127.0.0.1 that runs a new action for each request on a System.Web
// HttpContext and answers with the page it renders.
namespace Ixlelin.Framework.UI
{
	using System;
	using System.IO;
	using System.Net;
	using System.Text;
	using System.Web;
	using System.Web.Hosting;
	using System.Web.UI;
	using Dot.StreamObject;
	using Ixlelin.Framework.Util;

	public static class WebHost
	{
		/// <summary>Serves the action; the port is the first argument, else 8223.</summary>
		public static void Run(string[] args, Func<BaseAction> newAction)
		{
			string port = args.Length > 0 ? args[0] : "8223";
			CreateDatabase(ZZGeneral.DbName(), AppDomain.CurrentDomain.BaseDirectory);
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Console.WriteLine("Serving http://127.0.0.1:" + port + "/");
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				string page = "";
				try
				{
					string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
					page = Execute(newAction, context.Request.HttpMethod, context.Request.Url.PathAndQuery, body);
				}
				catch (Exception e)
				{
					ZZTrace.Error("WebHost", e);
					context.Response.StatusCode = 500;
				}
				byte[] bytes = Encoding.UTF8.GetBytes(page);
				context.Response.ContentType = "text/html; charset=utf-8";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		/// <summary>One request: a new action's OnInit, Process and Render; the page it wrote.</summary>
		public static string Execute(Func<BaseAction> newAction, string verb, string pathAndQuery, string body)
		{
			string[] url = pathAndQuery.Split(new char[] { '?' }, 2);
			HttpContext context = new HttpContext(new WorkerRequest(url[0].TrimStart('/'), url.Length > 1 ? url[1] : "", verb, body));
			HttpContext.Current = context;
			try
			{
				BaseAction action = newAction();
				action.OnInit(context);
				action.Process();
				StringWriter page = new StringWriter();
				action.Render(new HtmlTextWriter(page));
				return page.ToString();
			}
			finally
			{
				HttpContext.Current = null;
			}
		}

		/// <summary>Creates the database from the .sql scripts in the folder when its file doesn't exist.</summary>
		public static void CreateDatabase(string dbName, string folder)
		{
			if (File.Exists(dbName)) return;
			StreamContext trans = new StreamContext(dbName);
			foreach (string script in Directory.GetFiles(folder, "*.sql")) trans.Execute(File.ReadAllText(script));
			trans.Close();
		}

		private class WorkerRequest : SimpleWorkerRequest
		{
			private string _Verb;
			private byte[] _Body;

			public WorkerRequest(string page, string query, string verb, string body)
				: base("/", AppDomain.CurrentDomain.BaseDirectory, page, query, new StringWriter())
			{
				_Verb = verb;
				_Body = Encoding.UTF8.GetBytes(body ?? "");
			}

			public override string GetHttpVerbName() { return _Verb; }

			public override string GetKnownRequestHeader(int index)
			{
				if (index == HeaderContentType) return "application/x-www-form-urlencoded";
				if (index == HeaderContentLength) return _Body.Length.ToString();
				return base.GetKnownRequestHeader(index);
			}

			public override byte[] GetPreloadedEntityBody() { return _Body; }

			public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		}
	}
}
