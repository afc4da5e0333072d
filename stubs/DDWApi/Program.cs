// Stand-in for the remote data warehouse web API, so that Loadwebapi can be tried and tested on this
// machine. It serves the files of a data folder under http://127.0.0.1:<port>/api/ behind HTTP Basic
// authentication: a file gives its text, a folder the names of its entries, one per CRLF line.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace DDWApi
{
    class Program
    {
        // Usage: DDWApi.exe <data folder> <port> <username> <password>
        static void Main(string[] args)
        {
            string root = Path.GetFullPath(args[0]);
            string prefix = $"http://127.0.0.1:{args[1]}/api/";
            string authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes($"{args[2]}:{args[3]}"));
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine($"Serving {root} at {prefix}");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerResponse response = context.Response;
                string path = Path.Combine(root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath.Substring("/api/".Length)));
                string body = "";
                if (context.Request.Headers["Authorization"] != authorization)
                {
                    response.StatusCode = 401;
                    response.AddHeader("WWW-Authenticate", "Basic realm=\"DDWApi\"");
                }
                else if (File.Exists(path))
                {
                    body = File.ReadAllText(path);
                }
                else if (Directory.Exists(path))
                {
                    body = string.Concat(Directory.GetFileSystemEntries(path).Select(Path.GetFileName).OrderBy(n => n).Select(n => n + "\r\n"));
                }
                else
                {
                    response.StatusCode = 404;
                }
                Console.WriteLine($"{response.StatusCode} {context.Request.Url.AbsolutePath}");
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                response.ContentType = "text/plain; charset=utf-8";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
        }
    }
}
