// Stand-in for the app store's web server: serves on 127.0.0.1 the store page of each listing it is
// given, in the shape of the real page (the version as [["x.y.z"]] in the page data, the release notes
// in the description block), and 404 for any other package. Point STORE_URL at its Url.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Stubs
{
    public sealed class StoreServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly IReadOnlyDictionary<string, (string Version, string ReleaseNotesHtml)> listings;

        /// <param name="listings">Each package's version and release notes as HTML.</param>
        public StoreServer(IReadOnlyDictionary<string, (string Version, string ReleaseNotesHtml)> listings)
        {
            this.listings = listings;
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)socket.LocalEndpoint).Port}";
            socket.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            _ = ServeAsync();
        }

        public string Url { get; }

        async Task ServeAsync()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }

                var id = context.Request.QueryString["id"];
                if (context.Request.Url.AbsolutePath == "/store/apps/details" && id != null && listings.TryGetValue(id, out var listing))
                {
                    var page = Encoding.UTF8.GetBytes(
                        $"<html><body><script>AF_initDataCallback({{data:[[[\"{listing.Version}\"]]]}});</script>"
                        + $"<div class=\"SfzRHd\"><div itemprop=\"description\">{listing.ReleaseNotesHtml}</div></div></body></html>");
                    context.Response.ContentType = "text/html; charset=utf-8";
                    await context.Response.OutputStream.WriteAsync(page);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }

                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
