// Stand-in for the survival download server (SurvivalDownload.url, also read by PanelDownload):
// serves the files of a folder (config.json, the .surv challenges) over HTTP on this machine.
// `dotnet run --project stubs/SurvivalServer -- [PORT] [FOLDER]` (8080, files/).
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace SurvivalServer
{
    public static class Server
    {
        /// <summary>The files served by default: files/ beside the program.</summary>
        public static readonly string Files = Path.Combine(AppContext.BaseDirectory, "files");

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string folder = args.Length > 1 ? args[1] : Files;
            Start(port, folder);
            Console.WriteLine("Serving " + Path.GetFullPath(folder) + " at http://localhost:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Serves the folder's files at http://localhost:PORT/ until the listener stops.</summary>
        public static HttpListener Start(int port, string folder)
        {
            string root = Path.GetFullPath(folder) + Path.DirectorySeparatorChar;
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    string path = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
                    if (path.StartsWith(root, StringComparison.Ordinal) && File.Exists(path))
                        context.Response.OutputStream.Write(File.ReadAllBytes(path));
                    else
                        context.Response.StatusCode = 404;
                    context.Response.Close();
                }
            });
            return listener;
        }
    }
}
