// Stand-in of the outside contact services (SyncML, MemoToo, Plaxo, Yahoo, Google) for this program: an HTTP server on localhost.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace ServiceStandIn
{
    /// <summary>
    /// Answers every request from the data folder's contacts.vcf and account.txt, read anew per request.
    /// </summary>
    public class StandInServer
    {
        private static readonly Encoding Utf8 = new UTF8Encoding(false);
        private readonly HttpListener listener = new HttpListener();
        private readonly SyncmlService syncml = new SyncmlService();
        private readonly WebServices web = new WebServices();
        private readonly GoogleService google = new GoogleService();
        private string dataFolder;
        private Thread thread;

        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: ServiceStandIn <port> [dataFolder]");
                return 2;
            }
            var server = new StandInServer();
            server.Start(port, args.Length > 1 ? args[1] : null);
            Console.WriteLine("Service stand-in on http://localhost:{0}/ serving {1}", port, server.dataFolder);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// Starts listening on http://localhost:port/; dataFolder null means the data folder beside the program.
        /// </summary>
        public void Start(int port, string dataFolder)
        {
            this.dataFolder = Path.GetFullPath(dataFolder ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "ServiceStandIn" };
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
            thread.Join(5000);
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                // Each request is answered in full on this one thread before the next is taken, so
                // a slow or stalled client holds up all others, while the real services answer
                // many requests at once.
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                var contacts = Contact.Load(Path.Combine(dataFolder, "contacts.vcf"));
                var account = Account.Load(Path.Combine(dataFolder, "account.txt"));
                switch (path[0])
                {
                    case "syncml":
                        if (context.Request.HttpMethod != "POST")
                            Send(context, 405, "text/plain", "POST a SyncML message");
                        else
                            Send(context, 200, "application/vnd.syncml+xml", syncml.Answer(ReadBody(context), account, contacts,
                                File.GetLastWriteTimeUtc(Path.Combine(dataFolder, "contacts.vcf")).ToString("s")));
                        break;
                    case "memotoo":
                    case "plaxo":
                    case "yahoo":
                        web.Answer(context, account, contacts);
                        break;
                    case "google":
                        google.Answer(context, account, contacts);
                        break;
                    default:
                        Send(context, 404, "text/plain", "Not found");
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                try
                {
                    Send(context, 500, "text/plain", ex.Message);
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                context.Response.Close();
            }
        }

        internal static string ReadBody(HttpListenerContext context)
        {
            using (var reader = new StreamReader(context.Request.InputStream, Utf8))
                return reader.ReadToEnd();
        }

        internal static void Send(HttpListenerContext context, int status, string contentType, string body)
        {
            byte[] bytes = Utf8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
