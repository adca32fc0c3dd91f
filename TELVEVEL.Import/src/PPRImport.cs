/*
 * A SOAP client proxy for the register's import service. Each public method packs its inputs into
 * an object array, sends it through the inherited Invoke under the operation's name, and unpacks
 * the returned array. In all three methods index 0 is the bool result and the later indexes fill
 * the out parameters in order. ImportDocument takes the access key that AuthenticateOperator hands
 * out; CheckUpdates takes none. The constructors only set the endpoint and, when given, the proxy
 * and credentials used for every call.
 */
using System;
using System.Net;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace TELVEVEL.Import
{
    /// <summary>
    /// SOAP proxy spletnega servisa PPRImport (uvoz dokumentov v register)
    /// </summary>
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "PPRImportSoap", Namespace = PPRImport.ServiceNamespace)]
    public class PPRImport : SoapHttpClientProtocol
    {
        /// <summary>
        /// Imenski prostor sporocil servisa
        /// </summary>
        public const string ServiceNamespace = "urn:telvevel:pprimport";
        //
        #region Konstruktorji
        //
        public PPRImport(string url)
        {
            // The endpoint is the only state the proxy keeps; each Invoke posts to this address.
            this.Url = url;
        }
        //
        public PPRImport(string url, WebProxy proxy, NetworkCredential netCred)
            : this(url)
        {
            // A null proxy or credential leaves the inherited default in place rather than
            // clearing it, so passing null keeps the defaults.
            if (proxy != null)
                this.Proxy = proxy;
            if (netCred != null)
                this.Credentials = netCred;
        }
        //
        #endregion
        //
        #region Metode servisa
        //
        [SoapDocumentMethod(ServiceNamespace + "/AuthenticateOperator", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool AuthenticateOperator(string account, string passwordHash, out string accessKey, out string errMsg)
        {
            // Invoke gives the return value first and then the out values in declaration order:
            // [0] success, [1] accessKey, [2] errMsg.
            object[] results = this.Invoke("AuthenticateOperator", new object[] { account, passwordHash });
            accessKey = (string)results[1];
            errMsg = (string)results[2];
            return (bool)results[0];
        }
        //
        [SoapDocumentMethod(ServiceNamespace + "/ImportDocument", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool ImportDocument(string accessKey, string data, bool testOnly, string clientVersion, out int assignedDocID, out string errMsg)
        {
            // testOnly is passed through unchanged; the reply is [0] success, [1] the assigned
            // document number, [2] the message.
            object[] results = this.Invoke("ImportDocument", new object[] { accessKey, data, testOnly, clientVersion });
            assignedDocID = (int)results[1];
            errMsg = (string)results[2];
            return (bool)results[0];
        }
        //
        [SoapDocumentMethod(ServiceNamespace + "/CheckUpdates", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CheckUpdates(string clientVersion, out string version, out string message, out string url, out bool newest)
        {
            // [0] success, then version, message, url and newest at indexes 1 to 4, matching the
            // order of the out parameters.
            object[] results = this.Invoke("CheckUpdates", new object[] { clientVersion });
            version = (string)results[1];
            message = (string)results[2];
            url = (string)results[3];
            newest = (bool)results[4];
            return (bool)results[0];
        }
        //
        #endregion
    }
}
