/*
 * Tests the Web helpers against an HTTP server running in-process on the loopback address and
 * shared by all tests in the class. They cover rewriting download URLs, status and online checks
 * that send a cookie, synchronous and asynchronous downloads, and repeated HTML decoding. The
 * server records every request's Cookie header so tests can check exactly what the helpers sent.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GaltaRa.Utilities.Systems;
using Xunit;

namespace GaltaRa.Tests.Utilities
{
    /// <summary>
    /// A file server on 127.0.0.1: "/file.txt" answers 200 with a body, every other path 404.
    /// </summary>
    public sealed class LocalFileServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly string BaseUrl;
        /// <summary>
        /// Holds one entry per request, an empty string when no Cookie header came. It is filled on
        /// the server thread and read on the test thread, hence the concurrent queue.
        /// </summary>
        public readonly ConcurrentQueue<string> Cookies = new ConcurrentQueue<string>();

        public LocalFileServer()
        {
            // Binding to port 0 lets the system choose a free port. The port is then released so
            // HttpListener can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            // A background thread does not keep the test process alive after the tests finish.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose has closed the listener, which ends the loop and
                // the thread.
                try { context = listener.GetContext(); } catch { return; }
                Cookies.Enqueue(context.Request.Headers["Cookie"] ?? "");
                byte[] body = Encoding.ASCII.GetBytes("payload");
                bool found = context.Request.Url.AbsolutePath == "/file.txt";
                context.Response.StatusCode = found ? 200 : 404;
                // The length is set even for HEAD, so a HEAD request learns the body size without
                // receiving the body.
                context.Response.ContentLength64 = found ? body.Length : 0;
                if (found && context.Request.HttpMethod != "HEAD")
                    context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    /// <summary>
    /// The class fixture makes xunit create one server for all tests in this class and dispose it
    /// afterwards.
    /// </summary>
    public class WebTests : IClassFixture<LocalFileServer>
    {
        private readonly LocalFileServer server;

        public WebTests(LocalFileServer server)
        {
            this.server = server;
        }

        private static string TempFile()
        {
            // A random name in the temp directory keeps downloads from different tests apart.
            return Path.Combine(Path.GetTempPath(), "galtara-web-" + Path.GetRandomFileName());
        }

        [Fact]
        public void AdjustUrlRewritesKnownHosts()
        {
            // A download page link is rewritten to a direct file link that keeps the DLID.
            Assert.Equal("https://library.avsim.net/sendfile.php?Location=AVSIM&Proto=ftp&DLID=4711", Web.AdjustURL("https://library.avsim.net/download.php?DLID=4711"));
            // The mirror subdomain is dropped, and the path is kept.
            Assert.Equal("https://flightsim.com/files/a.zip", Web.AdjustURL("https://dfs2.flightsim.com/files/a.zip"));
            // Share links become URL-safe base64 (/ to _, + to -, padding trimmed), prefixed with
            // "u!" inside the shares API path.
            string token = Convert.ToBase64String(Encoding.UTF8.GetBytes("https://1drv.ms/u/s!abc")).TrimEnd('=').Replace('/', '_').Replace('+', '-');
            Assert.Equal("https://api.onedrive.com/v1.0/shares/u!" + token + "/root/content", Web.AdjustURL("https://1drv.ms/u/s!abc"));
            // URLs on other hosts come back unchanged.
            Assert.Equal(server.BaseUrl + "file.txt", Web.AdjustURL(server.BaseUrl + "file.txt"));
        }

        [Fact]
        public void StatusAndOnlineCheckAskTheServer()
        {
            // The second argument is a cookie string, and only its name=value part reaches the
            // server: the recorded header is exactly "sid=abc".
            Assert.Equal(HttpStatusCode.OK, Web.HttpStatusCode(server.BaseUrl + "file.txt", "sid=abc; path=/"));
            Assert.Contains("sid=abc", server.Cookies.ToArray());
            // The call leaves the process-wide security protocol set to TLS 1.2.
            Assert.Equal(SecurityProtocolType.Tls12, ServicePointManager.SecurityProtocol);
            Web.HttpStatusCode(server.BaseUrl + "file.txt", "token=YWJjZA==; path=/");
            // A value containing '=' padding arrives intact, so only the attributes after ';' are
            // removed.
            Assert.Contains("token=YWJjZA==", server.Cookies.ToArray());
            Assert.Equal(HttpStatusCode.NotFound, Web.HttpStatusCode(server.BaseUrl + "missing.txt", ""));
            Assert.True(Web.FileOnline(server.BaseUrl + "file.txt", ""));
            Assert.False(Web.FileOnline(server.BaseUrl + "missing.txt", ""));
            // This address under the reserved example domain is expected to be reported online.
            Assert.True(Web.FileOnline("https://cdn-files.example/any.zip", ""));
        }

        [Fact]
        public void AHostThatDoesNotAnswerCountsAsUnavailable()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // A refused connection is reported as 503 rather than thrown.
            Assert.Equal(HttpStatusCode.ServiceUnavailable, Web.HttpStatusCode("http://127.0.0.1:" + closedPort + "/file.txt", ""));
            Assert.False(Web.FileOnline("http://127.0.0.1:" + closedPort + "/file.txt", ""));
        }

        [Fact]
        public void DownloadFileSavesAnOnlineFileAndRemovesTheOldOneOtherwise()
        {
            string target = TempFile();
            Web.DownloadFile(server.BaseUrl + "file.txt", target, "", false);
            Assert.Equal("payload", File.ReadAllText(target));

            // When the URL is offline, an existing target file is deleted instead of being kept.
            Web.DownloadFile(server.BaseUrl + "missing.txt", target, "", false);
            Assert.False(File.Exists(target));
        }

        [Fact]
        public void DownloadFileAsyncReportsThroughItsHandlers()
        {
            string target = TempFile();
            ManualResetEventSlim done = new ManualResetEventSlim();
            AsyncCompletedEventArgs completed = null;
            // The first handler is the completion callback and the second is progress, which is
            // ignored here. The wait allows 20 seconds for the download.
            Web.DownloadFileAsync(server.BaseUrl + "file.txt", target, "", (s, e) => { completed = e; done.Set(); }, (s, e) => { });
            Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
            Assert.Null(completed.Error);
            Assert.Equal("payload", File.ReadAllText(target));

            // The online check runs before the download starts. It throws a plain Exception with
            // the message "File Offline", and the previous file is deleted.
            Exception offline = Assert.Throws<Exception>(() => Web.DownloadFileAsync(server.BaseUrl + "missing.txt", target, "", (s, e) => { }, (s, e) => { }));
            Assert.Equal("File Offline", offline.Message);
            Assert.False(File.Exists(target));

            completed = null;
            // A malformed URL is reported through the completion handler's Error. This happens
            // before the call returns, since the next line reads it without waiting.
            Web.DownloadFileAsync("not a url", target, "", (s, e) => { completed = e; }, (s, e) => { });
            Assert.IsType<UriFormatException>(completed.Error);
        }

        [Fact]
        public void RecursiveHtmlDecodeDecodesUntilStable()
        {
            // Decoding repeats until the text stops changing: "&amp;lt;" becomes "&lt;" and then
            // "<", and "&amp;amp;amp;" takes three rounds to reach "&".
            Assert.Equal("<b>&", Web.RecursiveHtmlDecode("&amp;lt;b&amp;gt;&amp;amp;amp;"));
            // Text that decoding does not change is returned as is.
            Assert.Equal(" ", Web.RecursiveHtmlDecode(" "));
        }
    }
}
