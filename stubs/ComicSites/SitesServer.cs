// Stand-in for the comic web sites, which can't be reached here: a small HTTP server bound to
// 127.0.0.1 that serves a folder laid out as <host>/<path and query>, as a proxy does. A path
// ending in "/" is served from index.html inside it; anything else missing is 404, and CONNECT
// (an https site) is refused.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ComicSites
{
    public class SitesServer : IDisposable
    {
        readonly string folder;
        readonly TcpListener listener;

        public SitesServer(string folder, int port = 0)
        {
            this.folder = Path.GetFullPath(folder);
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Start()
        {
            listener.Start();
            Task.Run(AcceptAsync);
        }

        public void Dispose() => listener.Stop();

        async Task AcceptAsync()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                string host = null;
                for (string header = reader.ReadLine(); !string.IsNullOrEmpty(header); header = reader.ReadLine())
                    if (header.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                        host = header.Substring(5).Trim();

                if (request.Length < 3 || request[0] == "CONNECT")
                {
                    Respond(stream, "405 Method Not Allowed", null, null);
                    return;
                }
                // A proxy request names the whole address; a direct one names the path only.
                var address = Uri.TryCreate(request[1], UriKind.Absolute, out Uri absolute) ? absolute : new Uri($"http://{host}{request[1]}");
                string file = FileFor(address);
                if (file == null)
                    Respond(stream, "404 Not Found", null, null);
                else
                {
                    byte[] body = File.ReadAllBytes(file);
                    Respond(stream, "200 OK", ContentType(body), body);
                }
            }
        }

        /// <summary>
        /// The file that serves an address, or null when there is none inside the folder.
        /// </summary>
        string FileFor(Uri address)
        {
            string path = address.PathAndQuery;
            if (path.EndsWith("/"))
                path += "index.html";
            string file = Path.GetFullPath(Path.Combine(folder, address.Host, path.TrimStart('/')));
            return file.StartsWith(folder + Path.DirectorySeparatorChar) && File.Exists(file) ? file : null;
        }

        static string ContentType(byte[] body)
        {
            string text = Encoding.UTF8.GetString(body).TrimStart();
            return text.StartsWith("<?xml") || text.StartsWith("<rss") || text.StartsWith("<feed") ? "application/xml" : "text/html";
        }

        static void Respond(Stream stream, string status, string contentType, byte[] body)
        {
            var head = new StringBuilder($"HTTP/1.1 {status}\r\nConnection: close\r\nContent-Length: {body?.Length ?? 0}\r\n");
            if (contentType != null)
                head.Append($"Content-Type: {contentType}; charset=utf-8\r\n");
            head.Append("\r\n");
            stream.Write(Encoding.ASCII.GetBytes(head.ToString()));
            if (body != null)
                stream.Write(body);
        }
    }
}
