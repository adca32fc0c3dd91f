// STAND-IN: this is not the register's import web service, which can't be had here.
// It serves the three SOAP operations the client's PPRImport proxy calls
// (AuthenticateOperator, ImportDocument, CheckUpdates) over HTTP on 127.0.0.1,
// and does their work for real, in memory: operators and their MD5-hex password
// hashes, access keys with a lifetime, XML parsing, test-only checks, document IDs
// and duplicate source document IDs. Errors are answered as "TELVEVEL-NNN: text".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace PPRImportStandIn
{
	/// <summary>
	/// Stand-in for the register's import web service.
	/// </summary>
	public class PPRImportServer : IDisposable
	{
		public const string ServiceNamespace = "urn:telvevel:pprimport";
		private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

		private readonly HttpListener listener = new HttpListener();
		private readonly Dictionary<string, string> operators;
		private readonly Dictionary<string, DateTime> sessions = new Dictionary<string, DateTime>();
		private readonly Dictionary<string, int> documents = new Dictionary<string, int>();
		private readonly object sync = new object();
		private Thread thread;
		private int lastDocID;

		/// <summary>The service's own version, answered by CheckUpdates.</summary>
		public Version ServiceVersion = new Version(1, 0, 0, 0);
		/// <summary>Clients older than this are refused by ImportDocument (TELVEVEL-007).</summary>
		public Version MinClientVersion = new Version(0, 0);
		/// <summary>Where a newer client can be had (answered by CheckUpdates).</summary>
		public string UpdateUrl = "";
		/// <summary>How long an access key stays valid.</summary>
		public TimeSpan SessionLifetime = TimeSpan.FromMinutes(30);

		/// <param name="port">The port on 127.0.0.1 to listen on.</param>
		/// <param name="operators">Account names and the MD5-hex hashes of their passwords.</param>
		/// <param name="lastDocID">The document ID given last; the next accepted document gets the one after it.</param>
		public PPRImportServer(int port, IDictionary<string, string> operators, int lastDocID)
		{
			this.operators = new Dictionary<string, string>(operators, StringComparer.Ordinal);
			this.lastDocID = lastDocID;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			thread = new Thread(Serve);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Dispose()
		{
			if (listener.IsListening)
				listener.Stop();
			listener.Close();
		}

		private void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;		// stopped
				}
				ThreadPool.QueueUserWorkItem(delegate { Handle(context); });
			}
		}

		private void Handle(HttpListenerContext context)
		{
			int status = 200;
			string response;
			try
			{
				if (context.Request.HttpMethod != "POST")
				{
					status = 405;
					response = Fault("soap:Client", "Only SOAP POST requests are served.");
				}
				else
				{
					XmlDocument envelope = new XmlDocument();
					using (StreamReader reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding ?? Encoding.UTF8))
						envelope.LoadXml(reader.ReadToEnd());
					XmlNamespaceManager ns = new XmlNamespaceManager(envelope.NameTable);
					ns.AddNamespace("soap", SoapNamespace);
					XmlElement call = envelope.SelectSingleNode("/soap:Envelope/soap:Body/*", ns) as XmlElement;
					if (call == null || call.NamespaceURI != ServiceNamespace)
						throw new SoapClientException("No operation of " + ServiceNamespace + " in the SOAP body.");
					response = Dispatch(call);
				}
			}
			catch (SoapClientException ex)
			{
				status = 500;
				response = Fault("soap:Client", ex.Message);
			}
			catch (XmlException ex)
			{
				status = 500;
				response = Fault("soap:Client", "The request is not a SOAP envelope: " + ex.Message);
			}
			catch (Exception ex)
			{
				status = 500;
				response = Fault("soap:Server", ex.Message);
			}
			try
			{
				byte[] body = new UTF8Encoding(false).GetBytes(response);
				context.Response.StatusCode = status;
				context.Response.ContentType = "text/xml; charset=utf-8";
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
				// the client went away
			}
		}

		private string Dispatch(XmlElement call)
		{
			switch (call.LocalName)
			{
				case "AuthenticateOperator":
				{
					string accessKey, errMsg;
					bool ok = AuthenticateOperator(Arg(call, "account"), Arg(call, "passwordHash"), out accessKey, out errMsg);
					return Response(call.LocalName, ok, "accessKey", accessKey, "errMsg", errMsg);
				}
				case "ImportDocument":
				{
					int assignedDocID;
					string errMsg;
					bool ok = ImportDocument(Arg(call, "accessKey"), Arg(call, "data"), XmlConvert.ToBoolean(Arg(call, "testOnly") ?? "false"), Arg(call, "clientVersion"), out assignedDocID, out errMsg);
					return Response(call.LocalName, ok, "assignedDocID", XmlConvert.ToString(assignedDocID), "errMsg", errMsg);
				}
				case "CheckUpdates":
				{
					string version, message, url;
					bool newest;
					bool ok = CheckUpdates(Arg(call, "clientVersion"), out version, out message, out url, out newest);
					return Response(call.LocalName, ok, "version", version, "message", message, "url", url, "newest", XmlConvert.ToString(newest));
				}
				default:
					throw new SoapClientException("Unknown operation " + call.LocalName + ".");
			}
		}

		private bool AuthenticateOperator(string account, string passwordHash, out string accessKey, out string errMsg)
		{
			accessKey = null;
			string hash;
			if (account == null || passwordHash == null || !operators.TryGetValue(account, out hash)
				|| !string.Equals(hash, passwordHash, StringComparison.OrdinalIgnoreCase))
			{
				errMsg = "TELVEVEL-999: Невалидно потребителско име или парола.";
				return false;
			}
			accessKey = Guid.NewGuid().ToString("N");
			lock (sync)
				sessions[accessKey] = DateTime.UtcNow + SessionLifetime;
			errMsg = "TELVEVEL-000: Операторът е удостоверен.";
			return true;
		}

		private bool ImportDocument(string accessKey, string data, bool testOnly, string clientVersion, out int assignedDocID, out string errMsg)
		{
			assignedDocID = 0;
			lock (sync)
			{
				DateTime expires;
				if (accessKey == null || !sessions.TryGetValue(accessKey, out expires) || expires < DateTime.UtcNow)
				{
					if (accessKey != null)
						sessions.Remove(accessKey);
					errMsg = "TELVEVEL-002: Сесията е изтекла. Влезте отново.";
					return false;
				}
			}
			Version version;
			if (clientVersion == null || !Version.TryParse(clientVersion, out version) || version < MinClientVersion)
			{
				errMsg = "TELVEVEL-007: Версията на клиента (" + clientVersion + ") е остаряла; изисква се поне " + MinClientVersion + ".";
				return false;
			}
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.LoadXml(data ?? "");
			}
			catch (XmlException ex)
			{
				errMsg = "TELVEVEL-001: Документът не е валиден XML: " + ex.Message;
				return false;
			}
			string sourceDocID = SourceDocID(doc);
			if (string.IsNullOrEmpty(sourceDocID))
			{
				errMsg = "TELVEVEL-003: Документът няма идентификатор.";
				return false;
			}
			lock (sync)
			{
				int docID;
				if (documents.TryGetValue(sourceDocID, out docID))
				{
					errMsg = "TELVEVEL-004: Документ с идентификатор " + sourceDocID + " вече е приет под номер " + docID + ".";
					return false;
				}
				if (testOnly)
				{
					errMsg = "TELVEVEL-000: Проверката е успешна; документът не е записан.";
					return true;
				}
				assignedDocID = ++lastDocID;
				documents[sourceDocID] = assignedDocID;
			}
			errMsg = "TELVEVEL-000: Документът е приет под номер " + assignedDocID + ".";
			return true;
		}

		private bool CheckUpdates(string clientVersion, out string version, out string message, out string url, out bool newest)
		{
			version = ServiceVersion.ToString();
			url = UpdateUrl;
			Version client;
			if (clientVersion == null || !Version.TryParse(clientVersion, out client))
			{
				newest = false;
				message = "Неразпозната версия на клиента: " + clientVersion;
				return false;
			}
			newest = client >= ServiceVersion;
			message = newest ? "Използвате последната версия." : "Има нова версия " + version + ".";
			return true;
		}

		/// <summary>
		/// The document's own ID: the SourceDocID attribute of the root element (TEDForm.GetXml
		/// writes the form definition's ID in ID and the document's own in SourceDocID).
		/// </summary>
		private static string SourceDocID(XmlDocument doc)
		{
			return doc.DocumentElement.GetAttribute("SourceDocID").Trim();
		}

		private static string Arg(XmlElement call, string name)
		{
			foreach (XmlNode node in call.ChildNodes)
				if (node.NodeType == XmlNodeType.Element && node.LocalName == name)
				{
					XmlAttribute nil = ((XmlElement)node).GetAttributeNode("nil", "http://www.w3.org/2001/XMLSchema-instance");
					return nil != null && XmlConvert.ToBoolean(nil.Value) ? null : node.InnerText;
				}
			return null;
		}

		private static string Response(string operation, bool result, params string[] outs)
		{
			StringBuilder sb = new StringBuilder();
			using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
			{
				w.WriteStartElement("soap", "Envelope", SoapNamespace);
				w.WriteStartElement("soap", "Body", SoapNamespace);
				w.WriteStartElement(operation + "Response", ServiceNamespace);
				w.WriteElementString(operation + "Result", ServiceNamespace, XmlConvert.ToString(result));
				for (int i = 0; i < outs.Length; i += 2)
					if (outs[i + 1] != null)
						w.WriteElementString(outs[i], ServiceNamespace, outs[i + 1]);
				w.WriteEndElement();
				w.WriteEndElement();
				w.WriteEndElement();
			}
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + sb;
		}

		private static string Fault(string code, string text)
		{
			StringBuilder sb = new StringBuilder();
			using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
			{
				w.WriteStartElement("soap", "Envelope", SoapNamespace);
				w.WriteStartElement("soap", "Body", SoapNamespace);
				w.WriteStartElement("soap", "Fault", SoapNamespace);
				w.WriteElementString("faultcode", code);
				w.WriteElementString("faultstring", text);
				w.WriteEndElement();
				w.WriteEndElement();
				w.WriteEndElement();
			}
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + sb;
		}

		private class SoapClientException : Exception
		{
			public SoapClientException(string message) : base(message) { }
		}
	}
}
