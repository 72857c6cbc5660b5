// Stand-in for the web service that receives the store -1 commands: a small HTTP server that
// answers WsGeral's two SOAP 1.1 calls on the address given first on its command line (such as
// http://127.0.0.1:8733/). TesteConex answers true; ExecultaComandoServ appends the store and
// the command it received, separated by a tab, as one line of the file named second.
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

class WsServidor
{
    static void Main(string[] args)
    {
        HttpListener Ouvinte = new HttpListener();
        Ouvinte.Prefixes.Add(args[0]);
        Ouvinte.Start();
        while (true)
        {
            HttpListenerContext Contexto = Ouvinte.GetContext();
            XmlDocument Pedido = new XmlDocument();
            Pedido.Load(Contexto.Request.InputStream);
            XmlNode Chamada = Pedido.SelectSingleNode("//*[local-name()='Body']/*");
            string Resultado = "";
            if (Chamada.LocalName == "TesteConex")
            {
                Resultado = "<TesteConexResult>true</TesteConexResult>";
            }
            else if (Chamada.LocalName == "ExecultaComandoServ")
            {
                File.AppendAllText(args[1], Chamada["Loja", Chamada.NamespaceURI].InnerText + "\t" + Chamada["Comando", Chamada.NamespaceURI].InnerText + "\n");
            }
            byte[] Resposta = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<" + Chamada.LocalName + "Response xmlns=\"http://tempuri.org/\">" + Resultado + "</" + Chamada.LocalName + "Response>"
                + "</soap:Body></soap:Envelope>");
            Contexto.Response.ContentType = "text/xml; charset=utf-8";
            Contexto.Response.OutputStream.Write(Resposta, 0, Resposta.Length);
            Contexto.Response.Close();
        }
    }
}
