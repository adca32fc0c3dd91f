// STAND-IN: starts PPRImportServer, the stand-in for the register's import web service.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Threading;

namespace PPRImportStandIn
{
	public static class Program
	{
		/// <summary>
		/// PPRImportStandIn.exe [port]: serves on http://127.0.0.1:port/ until stopped (Ctrl+C).
		/// </summary>
		public static int Main(string[] args)
		{
			NameValueCollection settings = ConfigurationManager.AppSettings;
			int port = int.Parse(args.Length > 0 ? args[0] : settings["Port"] ?? "8765");
			Dictionary<string, string> operators = new Dictionary<string, string>();
			NameValueCollection section = (NameValueCollection)ConfigurationManager.GetSection("operators");
			if (section != null)
				foreach (string account in section.AllKeys)
					operators[account] = section[account];

			using (PPRImportServer server = new PPRImportServer(port, operators, int.Parse(settings["LastDocID"] ?? "0")))
			{
				if (settings["ServiceVersion"] != null)
					server.ServiceVersion = new Version(settings["ServiceVersion"]);
				if (settings["MinClientVersion"] != null)
					server.MinClientVersion = new Version(settings["MinClientVersion"]);
				if (settings["UpdateUrl"] != null)
					server.UpdateUrl = settings["UpdateUrl"];
				if (settings["SessionMinutes"] != null)
					server.SessionLifetime = TimeSpan.FromMinutes(double.Parse(settings["SessionMinutes"], System.Globalization.CultureInfo.InvariantCulture));
				server.Start();
				Console.WriteLine("PPRImport stand-in listening on http://127.0.0.1:" + port + "/ (" + operators.Count + " operators). Ctrl+C stops it.");

				ManualResetEvent stop = new ManualResetEvent(false);
				Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e) { e.Cancel = true; stop.Set(); };
				stop.WaitOne();
			}
			return 0;
		}
	}
}
