/*
 * Calls two document/literal SOAP operations through SoapHttpClientProtocol.Invoke, which sends
 * the arguments in the order given and returns the response values as an object array.
 */
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace Replic.COMP.WsServ
{
    /// <summary>
    /// SOAP client of the web service that receives the store -1 commands.
    /// </summary>
    [WebServiceBinding(Name = "WsGeralSoap", Namespace = "http://tempuri.org/")]
    public class WsGeral : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://tempuri.org/TesteConex", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool TesteConex()
        {
            // The single response value is cast to bool. A SOAP fault or an HTTP failure comes
            // back as an exception, not as false.
            object[] results = this.Invoke("TesteConex", new object[0]);
            return ((bool)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/ExecultaComandoServ", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void ExecultaComandoServ(int Loja, string Comando)
        {
            // No value comes back, so success means only that Invoke did not throw.
            this.Invoke("ExecultaComandoServ", new object[] { Loja, Comando });
        }
    }
}
