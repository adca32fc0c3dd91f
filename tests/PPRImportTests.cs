/*
 * Tests the PPRImportService client against a PPRImportServer that the fixture starts once for the
 * whole class, on the port of the configured WsImport address, with one operator account. Each
 * test authenticates, then checks the Boolean result, the returned document ID and service.Error,
 * which carries the server's answer as a PPRImportError value. The server is shared, so a test
 * that changes MinClientVersion restores it, and AccessKey is static, so it carries over between
 * service instances.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using PPRImportStandIn;
using TELVEVEL.Common;
using TELVEVEL.Import;
using Xunit;

namespace TELVEVEL.Tests
{
	/// <summary>
	/// Starts the PPRImport stand-in on the port of the WS_PPRImport setting (tests/App.config).
	/// </summary>
	public class PPRImportStandInFixture : IDisposable
	{
		public readonly PPRImportServer Server;

		public PPRImportStandInFixture()
		{
			Server = new PPRImportServer(new Uri(CommonData.Instance.SUP.WsImport).Port,
				new Dictionary<string, string> { { "operator", "829e22d381d8c645283102bd4d62b823" } }, 100);	// password "parola"
			Server.Start();
		}

		public void Dispose()
		{
			Server.Dispose();
		}
	}

	public class PPRImportTests : IClassFixture<PPRImportStandInFixture>
	{
		private readonly PPRImportStandInFixture standIn;

		public PPRImportTests(PPRImportStandInFixture standIn)
		{
			this.standIn = standIn;
		}

		private static string NewForm()
		{
			// Each call gets a new GUID as SourceDocID, so separate calls never clash as
			// duplicates.
			return "<form ID=\"F02\" SourceDocID=\"" + Guid.NewGuid() + "\"><section ID=\"I\"><field>Община Пловдив</field></section></form>";
		}

		[Fact]
		public void CheckConnectionReachesOnlyARunningService()
		{
			Assert.True(PPRImportService.CheckConnection(CommonData.Instance.SUP.WsImport, null, null));

			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			// Port 0 lets the system pick a free port, and stopping the listener leaves nothing
			// listening there.
			free.Stop();
			Assert.False(PPRImportService.CheckConnection("http://127.0.0.1:" + port + "/PPRImport", null, null));
		}

		[Fact]
		public void AuthenticateOperatorWithRightAndWrongPassword()
		{
			using (PPRImportService service = new PPRImportService())
			{
				Assert.False(service.AuthenticateOperator("operator", "грешна"));
				Assert.Equal(PPRImportError.InvalidPassword, service.Error);

				Assert.True(service.AuthenticateOperator("operator", "parola"));
				Assert.Equal(PPRImportError.NoError, service.Error);
				Assert.NotEmpty(PPRImportService.AccessKey);
			}
		}

		[Fact]
		public void ImportTestOnlyAndDuplicate()
		{
			using (PPRImportService service = new PPRImportService())
			{
				Assert.True(service.AuthenticateOperator("operator", "parola"));
				string form = NewForm();
				int docID;

				// An import marked as a test is accepted but returns docID 0.
				Assert.True(service.ImportDocument(form, true, out docID));
				Assert.Equal(0, docID);

				Assert.True(service.ImportDocument(form, false, out docID));
				Assert.True(docID > 100);

				// The same form again is refused by its SourceDocID, and docID is reset to 0.
				Assert.False(service.ImportDocument(form, false, out docID));
				Assert.Equal(PPRImportError.DuplSourceDocID, service.Error);
				Assert.Equal(0, docID);
			}
		}

		[Fact]
		public void ImportErrorsAreTranslated()
		{
			using (PPRImportService service = new PPRImportService())
			{
				int docID;
				Assert.True(service.AuthenticateOperator("operator", "parola"));

				Assert.False(service.ImportDocument("<form ID=\"F02\" SourceDocID=\"x\"><section>", false, out docID));
				Assert.Equal(PPRImportError.ParserError, service.Error);

				// Well-formed but without a SourceDocID, so the answer is a data error, not a
				// parser error.
				Assert.False(service.ImportDocument("<form ID=\"F02\"><section/></form>", false, out docID));
				Assert.Equal(PPRImportError.DataError, service.Error);

				// A minimum one major version above the running product makes this client too old.
				standIn.Server.MinClientVersion = new Version(new Version(System.Windows.Forms.Application.ProductVersion).Major + 1, 0);
				try
				{
					Assert.False(service.ImportDocument(NewForm(), false, out docID));
					Assert.Equal(PPRImportError.OldVersion, service.Error);
				}
				finally
				{
					// Restored in finally so that later imports on the shared server are not
					// refused.
					standIn.Server.MinClientVersion = new Version(0, 0);
				}

				// An unknown key makes the server answer as for an expired session.
				PPRImportService.AccessKey = "неизвестен";
				Assert.False(service.ImportDocument(NewForm(), false, out docID));
				Assert.Equal(PPRImportError.SessionExpired, service.Error);
			}
		}
	}
}
