// Stand-in for the caption server and the update server that DordaVel reads, neither of which can be had here.
// Usage: CaptionServer.exe <port> <service name> <latest version>. It listens on 127.0.0.1 only:
//   GET /                                 a page whose captions are the lines typed on standard input so far;
//   GET .../currentVersion/?...&version=V the latest version when it is newer than V, else status 403.
// While it runs it advertises itself as _wws._tcp through the Bonjour stand-in's folder (stubs/Bonjour.cs),
// and withdraws that when input ends or on Ctrl+C.
namespace CaptionServer {
  using System;
  using System.Net;
  using System.Text;
  using System.Threading;
  using Bonjour;

  internal static class Program {
    private static readonly StringBuilder captions = new StringBuilder();

    private static void Main(string[] args) {
      var port = ushort.Parse(args[0]);
      var latest = new Version(args[2]);
      var listener = new HttpListener();
      listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
      listener.Start();
      var registration = new DNSSDService().Register(args[1], "_wws._tcp", "127.0.0.1", port);
      Console.CancelKeyPress += (sender, e) => registration.Stop();
      new Thread(() => {
        while (true) {
          Answer(listener.GetContext(), latest);
        }
      }) {IsBackground = true}.Start();
      string line;
      while ((line = Console.ReadLine()) != null) {
        lock (captions) {
          captions.Append("<p>").Append(WebUtility.HtmlEncode(line)).Append("</p>\n");
        }
      }
      registration.Stop();
    }

    private static void Answer(HttpListenerContext context, Version latest) {
      string body;
      if (context.Request.Url.AbsolutePath.EndsWith("/currentVersion/")) {
        Version asked;
        var newer = !Version.TryParse(context.Request.QueryString["version"], out asked) || latest > asked;
        context.Response.StatusCode = newer ? 200 : 403;
        body = newer ? latest.ToString() : "";
      } else {
        lock (captions) {
          body = "<html><body>\n<!-- CONTENT START -->\n" + captions + "<!-- CONTENT END -->\n</body></html>\n";
        }
      }
      var bytes = Encoding.UTF8.GetBytes(body);
      context.Response.ContentType = "text/html; charset=utf-8";
      context.Response.OutputStream.Write(bytes, 0, bytes.Length);
      context.Response.Close();
    }
  }
}
