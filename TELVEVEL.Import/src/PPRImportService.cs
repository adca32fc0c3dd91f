/*
 * Wraps a PPRImport web-service client so callers can authenticate an operator, import a document
 * and test connectivity. The constructor reads the endpoint from CommonData, sets process-wide TLS
 * and certificate checks, and builds the client. AuthenticateOperator stores a session key in a
 * static field shared by all instances, and ImportDocument sends that key, so authentication has
 * to succeed first. Each call leaves the server's message in errMsg, which Error turns into a
 * PPRImportError value by its code prefix.
 */
using System;
using System.Net;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using TELVEVEL.Common;

namespace TELVEVEL.Import
{
    /// <summary>
    /// Client za PPRImport klic
    /// </summary>
    public class PPRImportService : IDisposable
    {
        #region Definiicija polj
        //
        private string errMsg;
        /// <summary>
        /// Static, so one session key serves every instance; AuthenticateOperator fills it through
        /// its out argument and ImportDocument reads it.
        /// </summary>
        private static string accessKey = "";
        private PPRImport service = null;
        private string serviceURL = null;
        private bool disposed = false;
        //
        #endregion
        //
        #region Konstruktorji in destruktorji
        //
        public PPRImportService()
        {
            //
            // Preberi nastavitve klica
            //
            string serviceEndpoint = CommonData.Instance.SUP.WsImport;
            // A missing setting stops construction with an ApplicationException, so no instance
            // ever exists without an endpoint.
            if (serviceEndpoint == null)
                throw new System.ApplicationException("Липсва WS_PPRImport стойността в конфигурационния файл!");

            // ServiceURL reports this trimmed value.
            serviceURL = serviceEndpoint.Trim();
            //
            // Zgradi objekt za dostop do profil elementov PPR
            //
            try
            {
                // ServicePointManager settings are static, so the protocol list and the validation
                // callback below apply to every HTTP connection in the process, not only this
                // client.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(ValidateRemoteCertificate);
                service = new PPRImport(serviceEndpoint);
                service.AllowAutoRedirect = true;
                service.RequestEncoding = Encoding.UTF8;
            }
            catch (Exception)
            {
                throw;
            }
        }
        //
        private static bool ValidateRemoteCertificate(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors)
        {
            // A server certificate is accepted only when the framework found no name, chain or
            // availability error.
            return policyErrors == SslPolicyErrors.None;
        }
        //
        #endregion
        //
        #region Atributi
        /// <summary>
        /// Metoda za nastavitev in dodajanje certifikata v object za komunikacijo s spletnim servisom
        /// </summary>
        /// <param name="cert">objekt nastavitev za certifikat</param>
        public void SetClientCertificate(X509Certificate cert)
        {
            // A null certificate is ignored, and one already in the collection is not added a
            // second time.
            if (cert != null && !service.ClientCertificates.Contains(cert))
                service.ClientCertificates.Add(cert);
        }
        //
        /// <summary>
        /// Vrne koda in sporocilo o napaki
        /// </summary>
        public PPRImportError Error
        {
            // Parsed again on each read from whatever message the last call left in errMsg.
            get { return TranslateErrorMsg(); }
        }
        //
        /// <summary>
        /// Vrne koda in sporocilo o napaki kot je vrnjena v errorMsg parametru
        /// </summary>
        public string RawError
        {
            get { return errMsg; }
        }
        //
        /// <summary>
        /// Vrne kljuc seje za operaciji (ali preberi ali posalji-uvozi)
        /// </summary>
        public static string AccessKey
        {
            get { return accessKey; }
            set { accessKey = value; }
        }
        //
        /// <summary>
        /// Vrne URL spletnega servisa za import
        /// </summary>
        public string ServiceURL
        {
            get { return serviceURL; }
        }
        //
        #endregion
        //
        #region Metode
        //
        public bool AuthenticateOperator(string account, string password)
        {
            //
            // Preslikaj geslo (message digest pass.1.0)
            //
            ASCIIEncoding encoding = new ASCIIEncoding();
            // ASCIIEncoding turns any non-ASCII character into '?', so such characters all hash
            // alike.
            byte[] bytes = encoding.GetBytes(password);
            byte[] digest = Utils.ComputeMD5(bytes);
            // The server receives only this hex string of the digest, never the plain password.
            string hash = Utils.HexEncode(digest);
            //
            // Avtenticiraj operaterja
            //
            bool retVal = false;
            try
            {
                // On success the out argument writes the session key straight into the static
                // accessKey field.
                retVal = service.AuthenticateOperator(account, hash, out accessKey, out errMsg);
            }
            catch
            {
                // Any transport failure is reported as false with a localized message instead of
                // an exception.
                errMsg = Resources.ResMan.GetString("errAuthenticateCommunicationError");
                retVal = false;
            }
            return retVal;
        }
        //
        public bool ImportDocument(string data, bool testOnly, out int assignedDocID)
        {
            bool retVal = false;  
            //
            try
            {
                // The application's product version is sent with each import along with the shared
                // session key; testOnly is passed through unchanged.
                retVal = service.ImportDocument(AccessKey, data, testOnly, System.Windows.Forms.Application.ProductVersion, out assignedDocID, out errMsg);
            }
            catch (Exception ex)
            {
                // The localized text and the exception message are joined with a blank line
                // between them, and assignedDocID is zeroed, so callers always get defined out
                // values.
                errMsg = Resources.ResMan.GetString("errDataCommunicationError") + "\n\n" + ex.Message;
                assignedDocID = 0;
                retVal = false;
            }
            //
            return retVal;
        }
        //
        public static bool CheckConnection(string wsUrl, WebProxy proxy, NetworkCredential netCred)
        {
            // Builds its own short-lived client from the given URL, proxy and credentials, so it
            // needs no instance and no session key.
            PPRImport pprImp = new PPRImport(wsUrl, proxy, netCred);
            // Timeout is in milliseconds: 1000 * 15 gives fifteen seconds.
            pprImp.Timeout = 1000 * 15; // 15sec max
            //
            bool retVal = false;
            try
            {
                string ver, msg, url;
                bool newest;
                // Returns whatever CheckUpdates returns; the version, message, URL and newest flag
                // it reports are discarded.
                retVal = pprImp.CheckUpdates(System.Windows.Forms.Application.ProductVersion, out ver, out msg, out url, out newest);
            }
            catch
            {
                retVal = false;
            }
            //
            return retVal;
        }
        //
        private TELVEVEL.Common.PPRImportError TranslateErrorMsg()
        {
            // No message, or a message with no colon, yields Undefined.
            if ((errMsg == null) || (!errMsg.Contains(":")))
                return PPRImportError.Undefined;
            else
            {
                PPRImportError e;
                // The code is the text before the first colon; for "TELVEVEL-004: text" the key is
                // "TELVEVEL-004", which maps to DuplSourceDocID.
                switch(errMsg.Substring(0, errMsg.IndexOf(':')))
                {
                    case "TELVEVEL-000":
                        e = PPRImportError.NoError;
                        break;
                    case "TELVEVEL-001":
                        e = PPRImportError.ParserError;
                        break;
                    case "TELVEVEL-002":
                        e = PPRImportError.SessionExpired;
                        break;
                    case "TELVEVEL-003":
                        e = PPRImportError.DataError;
                        break;
                    case "TELVEVEL-004":
                        e = PPRImportError.DuplSourceDocID;
                        break;
                    case "TELVEVEL-005":
                        e = PPRImportError.DuplPPRDocID;
                        break;
                    case "TELVEVEL-006":
                        e = PPRImportError.TestError;
                        break;
                    case "TELVEVEL-007":
                        e = PPRImportError.OldVersion;
                        break;
                    case "TELVEVEL-008":
                        e = PPRImportError.AccessNotAutorized;
                        break;
                    case "TELVEVEL-009":
                        e = PPRImportError.ReferenceError;
                        break; 
                    case "TELVEVEL-010":
                        e = PPRImportError.GeneralError;
                        break; 
                    case "TELVEVEL-999":
                        e = PPRImportError.InvalidPassword;
                        break;
                    // An unrecognized prefix also yields Undefined.
                    default:
                        e = PPRImportError.Undefined;
                        break;
                }
                return e;
            }
        }
        #endregion
        //
        #region IDisposable Members
        /// <summary>
        /// Metoda za uničenje PPRImportService
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Cleanup is already done, so the finalizer does not need to run.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Only an explicit Dispose releases the web-service client; the finalizer path
                // skips managed objects, which may already be finalized.
                if (disposing)
                {
                    if (service != null)
                    {
                        service.Dispose();
                        service = null;
                    }
                }
                //
                // Noben delovni objekt nij testira/mogoce sprosti brez disposing parametra
                //
            }
            // Set after either path, so repeated Dispose calls do nothing.
            disposed = true;
        }

        ~PPRImportService()
        {
            // Runs only if Dispose was never called, and releases nothing managed.
            Dispose(false);
        }
        #endregion
    }
}
