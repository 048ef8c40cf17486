// Stand-in for the promotion's SOAP service that WEBSERVICE_CI calls, run in-process on
// 127.0.0.1. It serves the one operation that the app calls, register: the entry's XML and its
// photo are kept in a folder under the next id. Any other operation answers a SOAP fault.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace PromoService
{
  public class PromoServiceHost : IDisposable
  {
    const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    readonly HttpListener listener = new HttpListener();
    readonly string folder;

    /// <summary>The address to give WEBSERVICE_CI.</summary>
    public string Url { get; private set; }

    public PromoServiceHost(string folder)
    {
      this.folder = folder;
      Directory.CreateDirectory(folder);
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      Url = "http://127.0.0.1:" + port + "/service/";
      listener.Prefixes.Add(Url);
      listener.Start();
      new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
      while (listener.IsListening)
      {
        HttpListenerContext context;
        try { context = listener.GetContext(); }
        catch (Exception) { return; }
        string answer;
        int status = 200;
        try
        {
          answer = Envelope("<tns:registerResponse xmlns:tns=\"urn:WEBSERVICE_CI\"><return xsi:type=\"xsd:string\">"
            + Handle(new StreamReader(context.Request.InputStream).ReadToEnd()) + "</return></tns:registerResponse>");
        }
        catch (Exception e)
        {
          status = 500;
          answer = Envelope("<soap:Fault><faultcode>soap:Client</faultcode><faultstring>"
            + SecurityElement.Escape(e.Message) + "</faultstring></soap:Fault>");
        }
        byte[] body = Encoding.UTF8.GetBytes(answer);
        context.Response.StatusCode = status;
        context.Response.ContentType = "text/xml; charset=utf-8";
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
      }
    }

    /// <summary>Registers the entry that the call carries and gives its id.</summary>
    string Handle(string request)
    {
      var envelope = new XmlDocument();
      envelope.LoadXml(request);
      var call = envelope.GetElementsByTagName("Body", Soap)[0].ChildNodes.OfType<XmlElement>().First();
      if (call.LocalName != "register") throw new InvalidOperationException("Unknown operation " + call.LocalName);
      var entry = new XmlDocument();
      try { entry.LoadXml(call["name"].InnerText); }
      catch (XmlException e) { throw new InvalidDataException("The entry is not XML: " + e.Message); }
      if (entry.DocumentElement.Name != "UserInfoRegister") throw new InvalidDataException("The entry is not a UserInfoRegister");
      lock (listener)
      {
        int id = Directory.GetFiles(folder, "*.xml").Select(f => int.Parse(Path.GetFileNameWithoutExtension(f))).DefaultIfEmpty(0).Max() + 1;
        var image = entry.DocumentElement["Image"];
        if (image != null) File.WriteAllBytes(Path.Combine(folder, id + ".jpg"), Convert.FromBase64String(image.InnerText));
        entry.Save(Path.Combine(folder, id + ".xml"));
        return id.ToString();
      }
    }

    static string Envelope(string body)
    {
      return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + Soap
        + "\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">"
        + "<soap:Body>" + body + "</soap:Body></soap:Envelope>";
    }

    public void Dispose() { listener.Close(); }
  }
}
