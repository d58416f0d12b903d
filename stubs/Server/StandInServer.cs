// Stand-in for the remote servers the code names: the file hosts (process-files.example,
// files.example, study-server.example), the study server's save_to_file.php and the CPEE
// (cpee.org:9298). Built on websocket-sharp's HttpServer; reached as an HTTP proxy or directly.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace StubServer
{
    public class StandInServer
    {
        private HttpServer server;
        private string wwwRoot;
        private readonly Random random = new Random();

        public int Port { get; private set; }
        public string Address { get { return "127.0.0.1:" + Port; } }
        public string StudyLogPath { get; private set; }

        public static StandInServer Start(string wwwRoot, string studyLogPath)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var stub = new StandInServer { wwwRoot = wwwRoot, StudyLogPath = studyLogPath, Port = port };
            // Only a wildcard prefix accepts proxy requests for other hosts and ports; websocket-sharp
            // binds such a prefix to all addresses, not to 127.0.0.1 alone.
            stub.server = new HttpServer(port);
            stub.server.Log.Output = (data, file) =>
            {
                if (data.Level >= LogLevel.Error)
                {
                    Console.Error.WriteLine(data.Message);
                }
            };
            stub.server.OnGet += (sender, e) => stub.Handle(e);
            stub.server.OnPost += (sender, e) => stub.Handle(e);
            stub.server.OnPut += (sender, e) => stub.Handle(e);
            stub.server.Start();
            return stub;
        }

        public void Stop()
        {
            server.Stop();
        }

        private void Handle(HttpRequestEventArgs e)
        {
            try
            {
                Respond(e);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                Reply(e, 500, "error");
            }
        }

        private void Respond(HttpRequestEventArgs e)
        {
            var request = e.Request;
            string method = request.HttpMethod;
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            if (path.EndsWith("/save_to_file.php"))
            {
                var query = request.Url.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
                string line = string.Join(" ", query.Select(p => Uri.UnescapeDataString(p.Replace('+', ' '))));
                lock (this)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(StudyLogPath)));
                    File.AppendAllText(StudyLogPath, line + "\n");
                }
                Reply(e, 200, "ok");
            }
            else if (method == "POST" && parts.Length == 3 && parts[1] == "notifications" && parts[2] == "subscriptions")
            {
                string key;
                lock (this)
                {
                    key = string.Concat(Enumerable.Range(0, 32).Select(i => "0123456789abcdef"[random.Next(16)]));
                }
                server.AddWebSocketService<Subscription>("/" + parts[0] + "/notifications/subscriptions/" + key + "/ws");
                Reply(e, 200, "key:" + key);
            }
            else if (method == "PUT" && parts.Length == 4 && parts[1] == "properties" && parts[2] == "values" && parts[3] == "description")
            {
                string prefix = "/" + parts[0] + "/notifications/subscriptions/";
                foreach (var host in server.WebSocketServices.Hosts.Where(h => h.Path.StartsWith(prefix)))
                {
                    host.Sessions.Broadcast("<event><topic>description</topic><event>change</event></event>");
                }
                Reply(e, 200, "ok");
            }
            else if (method == "GET")
            {
                string file = Path.Combine(wwwRoot, request.Url.Host, path.TrimStart('/'));
                if (File.Exists(file))
                {
                    Reply(e, 200, File.ReadAllBytes(file), "application/octet-stream");
                }
                else
                {
                    Reply(e, 404, "not found");
                }
            }
            else
            {
                Reply(e, 200, "ok");
            }
        }

        private static void Reply(HttpRequestEventArgs e, int status, string body, string contentType = "text/plain")
        {
            Reply(e, status, Encoding.UTF8.GetBytes(body), contentType);
        }

        private static void Reply(HttpRequestEventArgs e, int status, byte[] body, string contentType)
        {
            var response = e.Response;
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        // A subscription's websocket; the server only sends on it.
        private class Subscription : WebSocketBehavior
        {
        }
    }
}
