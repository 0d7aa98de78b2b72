// Local stand-in for the web services the app calls (worldweatheronline, the Bing picture
// archive, the Facebook Graph API), written from the app's callers, not from the real services.
// One HTTP/1.1 server on 127.0.0.1: weather and Bing requests come through it as an HTTP proxy
// (absolute-form targets), Graph requests come to it directly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Services
{
    public sealed class ServicesServer : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly Feeds _feeds = new Feeds();
        private readonly Graph _graph = new Graph();

        private ServicesServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public int Port { get; }

        public static ServicesServer Start(int port = 0)
        {
            return new ServicesServer(port);
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        // One request per connection; the reply always closes it.
        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    Stream stream = client.GetStream();
                    string[] requestLine = ReadLine(stream).Split(' ');
                    int length = 0;
                    string line;
                    while ((line = ReadLine(stream)).Length > 0)
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0 && line.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                            length = int.Parse(line.Substring(colon + 1).Trim());
                    }
                    // The body is read only by Content-Length, so a chunked request body is never
                    // read, though real HTTP/1.1 servers accept one; a missing header gives an
                    // empty body.
                    byte[] body = new byte[length];
                    for (int read = 0; read < length; )
                    {
                        int n = stream.Read(body, read, length - read);
                        if (n == 0)
                            throw new IOException("body cut short");
                        read += n;
                    }
                    Reply reply = requestLine.Length == 3
                        ? Handle(requestLine[0], requestLine[1], Encoding.UTF8.GetString(body))
                        : Reply.Text(400, "bad request line");
                    byte[] content = Encoding.UTF8.GetBytes(reply.Body);
                    string head = "HTTP/1.1 " + reply.Status + " " + Reason(reply.Status) + "\r\n"
                        + "Content-Type: " + reply.ContentType + "; charset=utf-8\r\n"
                        + "Content-Length: " + content.Length + "\r\n"
                        + "Connection: close\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(head));
                    stream.Write(content);
                }
                catch (Exception)
                {
                    // A broken connection only loses its own request.
                }
            }
        }

        private static string Reason(int status)
        {
            // Only three reason phrases exist, so any status other than 200 or 400 is sent with
            // the phrase Bad Gateway.
            return status == 200 ? "OK" : status == 400 ? "Bad Request" : "Bad Gateway";
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != '\n')
            {
                if (b < 0)
                    throw new IOException("connection closed");
                if (b != '\r')
                    line.Append((char)b);
            }
            return line.ToString();
        }

        private Reply Handle(string method, string target, string body)
        {
            string host = "127.0.0.1";
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                Uri uri = new Uri(target);
                host = uri.Host.ToLowerInvariant();
                target = uri.PathAndQuery;
            }
            int mark = target.IndexOf('?');
            string path = mark < 0 ? target : target.Substring(0, mark);
            Dictionary<string, string> args = ParseQuery(mark < 0 ? "" : target.Substring(mark + 1));

            if (host == "free.worldweatheronline.com" && path.Equals("/feed/weather.ashx", StringComparison.OrdinalIgnoreCase))
                return _feeds.Weather(args);
            if (host == "www.bing.com" && path.Equals("/HPImageArchive.aspx", StringComparison.OrdinalIgnoreCase))
                return _feeds.Bing(args);
            if (host == "127.0.0.1" || host == "localhost" || host == "graph.facebook.com")
            {
                if (method == "POST")
                    foreach (KeyValuePair<string, string> field in ParseQuery(body))
                        args[field.Key] = field.Value;
                return _graph.Handle(method, path, args);
            }
            return Reply.Text(502, "no local stand-in for " + host + path);
        }

        // Decodes a query string or form body; '+' is a space.
        internal static Dictionary<string, string> ParseQuery(string query)
        {
            Dictionary<string, string> args = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                args[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
            }
            return args;
        }
    }

    internal sealed class Reply
    {
        public int Status;
        public string ContentType;
        public string Body;

        public static Reply Text(int status, string body) => new Reply { Status = status, ContentType = "text/plain", Body = body };
        public static Reply Xml(string body) => new Reply { Status = 200, ContentType = "text/xml", Body = body };
        public static Reply Json(int status, string body) => new Reply { Status = status, ContentType = "application/json", Body = body };
    }
}
