/*
 * SOAP client for the activation service's single CheckLicense operation. It offers a blocking
 * call and a Begin/End asynchronous pair that send the same request. ClientLicense sets Url to its
 * own server before calling it.
 */
namespace Sollanor.Licensing.sollanor {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ActivationSoap", Namespace="http://tempuri.org/")]
    public class Activation : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Callers that know the server host overwrite this default address.
        /// </summary>
        public Activation() {
            this.Url = "http://licensing.example/PrileLinActivation/Activation.asmx";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CheckLicense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CheckLicense(string data) {
            // The first element of the wrapped response is the boolean result, and the cast throws
            // if the service returns another type.
            object[] results = this.Invoke("CheckLicense", new object[] {
                        data});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Pass the IAsyncResult returned here to EndCheckLicense to get the result.
        /// </summary>
        public System.IAsyncResult BeginCheckLicense(string data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckLicense", new object[] {
                        data}, callback, asyncState);
        }
        
        public bool EndCheckLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
    }
}
