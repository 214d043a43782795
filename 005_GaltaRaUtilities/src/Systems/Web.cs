/*
 * Downloads files over HTTP, HTTPS or FTP and answers whether a URL is reachable. Both download
 * methods follow one order: delete any file at the target path, rewrite the URL with AdjustURL,
 * check it with FileOnline, then download with a WebClient sending a fixed User-Agent and an
 * optional cookie. HttpStatusCode and FtpStatusCode turn failures into status codes instead of
 * exceptions, and AdjustURL may send many HEAD requests while it searches mirror folders.
 */
using System;
using System.Net;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;
using System.ComponentModel;
using GaltaRa.Utilities.Logger;
using System.Windows;
using System.Windows.Threading;

namespace GaltaRa.Utilities.Systems
{
    /// <summary>
    /// Static download, URL and status helpers. The wc field is static, so every DownloadFile and
    /// DownloadFileAsync call in the process uses the same field. DownloadFile works and waits on
    /// its own client, so a download started while it waits does not end it.
    /// </summary>
    public static class Web
    {

        [DllImport("WinInet.dll", SetLastError = true)]
        public static extern void DeleteUrlCacheEntry(string url);

        static WebClient wc;
        /// <summary>
        /// Blocks until the download ends and reports nothing to the caller: an unreachable URL
        /// just leaves no file, and any exception goes to the console, so check File.Exists
        /// afterwards. Pass an empty string, not null, when there is no cookie.
        /// </summary>
        public static void DownloadFile(string url_input, string saveLocation, string cookie, bool async)
        {
            try
            {
                // This is a process-wide ServicePointManager setting, so it also applies to every
                // later request in the process. Only TLS 1.2 is allowed, not SSL 3 or older TLS.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                if (File.Exists(saveLocation))
                {
                    // Deleted before the online check, so a failed or skipped download leaves no
                    // old copy behind.
                    File.Delete(saveLocation);
                }
                string url = AdjustURL(url_input);

                // The shared wc is assigned along with client; using disposes the client even when
                // the download throws.
                if (FileOnline(url,cookie))
                    using (WebClient client = wc = new WebClient())
                    {

                        // NoCacheNoStore neither reads from nor writes to the cache, so each call
                        // fetches from the server.
                        client.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
                        client.Headers.Add("User-Agent", "GaltaRa");
                        if (cookie != "")
                        {
                            client.Headers.Add("Cookie", cookie);
                        }
                        if (async)
                        {
                            client.DownloadFileAsync(new Uri(url), saveLocation);
                            // Polls while the download runs, letting queued dispatcher work run
                            // between polls while the method still returns only at the end.
                            // Without a WPF Application, Application.Current is null and the loop
                            // throws into the catch below.
                            while (client.IsBusy)
                            {
                                PumpDispatcher();
                            }
                        }
                        else
                        {
                            client.DownloadFile(new Uri(url), saveLocation);
                        }
                        client.Dispose();
                        wc = null;
                    }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }
        }
        /// <summary>
        /// Runs one background pass of the WPF dispatcher. It stands in a method of its own so that
        /// WPF is loaded only when the async branch runs, not whenever DownloadFile is compiled.
        /// </summary>
        private static void PumpDispatcher()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
        }
        /// <summary>
        /// Error statuses such as 404 come back through the WebException's response instead of
        /// being thrown. Only the first cookie pair is sent, scoped to the URL's host.
        /// </summary>
        public static HttpStatusCode HttpStatusCode(string url, string cookie)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            System.Net.HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            if (cookie != "")
            {

                CookieContainer cookieContainer = new CookieContainer();
                // Example: "sid=abc; path=/" gives name "sid" and value "abc". The value is all
                // after the first '=', so "t=a2==" keeps "a2==". The first pair must contain '=',
                // or the [1] index throws.
                String cookieName = cookie.Split(new char[] { ';' })[0].Split(new char[] { '=' })[0];
                String cookieValue = cookie.Split(new char[] { ';' })[0].Split(new char[] { '=' }, 2)[1];
                Uri uri = new Uri(url);
                
                cookieContainer.Add(new Cookie(cookieName, cookieValue) { Domain = uri.Host });
                request.CookieContainer = cookieContainer;
            }
            request.Method = "HEAD";
            request.UserAgent = "GaltaRa";
            try
            {
                System.Net.HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                response.Close();
                return response.StatusCode;
            }
            catch (WebException ex)
            {
                // With no response at all (DNS failure, refused connection, timeout) the server
                // counts as unavailable.
                if (ex.Response == null)
                {
                    return System.Net.HttpStatusCode.ServiceUnavailable;
                }
                using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                {
                    return response.StatusCode;
                }
            }

        }
        /// <summary>
        /// Asks for the file size with no credentials set; success gives FileStatus, which
        /// FileOnline expects, and no response gives ServiceNotAvailable instead of an exception.
        /// </summary>
        public static FtpStatusCode FtpStatusCode(string url)
        {
            FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(url);
            request.Method = System.Net.WebRequestMethods.Ftp.GetFileSize;
            try
            {
                System.Net.FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                response.Close();
                return response.StatusCode;
            }
            catch (WebException ex)
            {
                if (ex.Response == null)
                {
                    return System.Net.FtpStatusCode.ServiceNotAvailable;
                }
                using (FtpWebResponse response = (FtpWebResponse)ex.Response)
                {
                    return response.StatusCode;
                }
            }
        }
        /// <summary>
        /// URLs containing the CDN host string count as online without a request. An http or https
        /// URL must answer exactly 200 OK and an ftp URL FileStatus; any other scheme, such as a
        /// local path, counts as online.
        /// </summary>
        public static bool FileOnline(string url, string cookie)
        {
            if (url.ToLower().Contains("cdn-files.example"))
            {
                return true;
            }
            if (url.ToLower().StartsWith("http"))
            {

                if (Systems.Web.HttpStatusCode(url, cookie) != System.Net.HttpStatusCode.OK)
                {
                    return false;
                }
            }



            if (url.ToLower().StartsWith("ftp"))
            {
                if (Systems.Web.FtpStatusCode(url) != System.Net.FtpStatusCode.FileStatus)
                {
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// A URL matching none of the known hosts, or a mirror search that finds nothing, comes
        /// back unchanged.
        /// </summary>
        public static string AdjustURL(string url_input)
        {
            string url = url_input;

            if (url.Contains("library.avsim.net/download.php?DLID="))
            {
                // The text after the last "=" becomes the download id in the sendfile address.
                string dlid = url.Split(new char[] { '=' }).Last();
                return "https://library.avsim.net/sendfile.php?Location=AVSIM&Proto=ftp&DLID=" + dlid;
            }
            else if (url.Contains("mirror-one.example"))
            {
                // The search starts only when the given address does not answer 200; it reads the
                // first two path segments, indices 3 and 4 after splitting on "/", as year and
                // month, so non-numeric segments throw FormatException.
                if (Systems.Web.HttpStatusCode(url_input, "") != System.Net.HttpStatusCode.OK)
                {
                    string file_name = url_input.Split(new char[] { '/' }).Last();
                    int start_year = int.Parse(url_input.Split(new char[] { '/' })[3]);
                    int start_month = int.Parse(url_input.Split(new char[] { '/' })[4]);
                    bool first = false;
                    // Searches month by month through December of the current year; the first flag
                    // starts only the first year at start_month, later years at January. Each
                    // month costs up to two HEAD requests, for the name and for ".zip" changed to
                    // "1.zip" (pack.zip to pack1.zip), so a long span can take dozens of requests.
                    for (int i_year = start_year; i_year <= DateTime.Now.Year; i_year++)
                    {
                        for (int i_month = 1; i_month <= 12; i_month++)
                        {
                            if (!first)
                            {
                                i_month = start_month;
                                first = true;
                            }
                            string candidateUrl = "https://mirror-one.example" + "/" + i_year.ToString() + "/" + string.Format("{0:00}", i_month) + "/" + file_name;
                            if (Systems.Web.HttpStatusCode(candidateUrl, "") == System.Net.HttpStatusCode.OK)
                            {
                                Logger.UtilLogger.log("Changed Url (" + url_input + ") to :" + candidateUrl);
                                return candidateUrl;
                            }
                            candidateUrl = "https://mirror-one.example" + "/" + i_year.ToString() + "/" + string.Format("{0:00}", i_month) + "/" + file_name.Replace(".zip", "1.zip");
                            if (Systems.Web.HttpStatusCode(candidateUrl, "") == System.Net.HttpStatusCode.OK)
                            {
                                Logger.UtilLogger.log("Changed Url (" + url_input + ") to :" + candidateUrl);
                                return candidateUrl;
                            }
                        }


                    }
                }
            }
            else if (url.Contains("mirror-two.example"))
            {
                // Same month-by-month search as the branch above, on the second mirror host.
                if (Systems.Web.HttpStatusCode(url_input, "") != System.Net.HttpStatusCode.OK)
                {
                    string file_name = url_input.Split(new char[] { '/' }).Last();
                    int start_year = int.Parse(url_input.Split(new char[] { '/' })[3]);
                    int start_month = int.Parse(url_input.Split(new char[] { '/' })[4]);
                    bool first = false;
                    for (int i_year = start_year; i_year <= DateTime.Now.Year; i_year++)
                    {
                        for (int i_month = 1; i_month <= 12; i_month++)
                        {
                            if (!first)
                            {
                                i_month = start_month;
                                first = true;
                            }
                            string candidateUrl = "https://mirror-two.example" + "/" + i_year.ToString() + "/" + string.Format("{0:00}", i_month) + "/" + file_name;
                            if (Systems.Web.HttpStatusCode(candidateUrl, "") == System.Net.HttpStatusCode.OK)
                            {
                                Logger.UtilLogger.log("Changed Url (" + url_input + ") to :" + candidateUrl);
                                return candidateUrl;
                            }
                            candidateUrl = "https://mirror-two.example" + "/" + i_year.ToString() + "/" + string.Format("{0:00}", i_month) + "/" + file_name.Replace(".zip", "1.zip");
                            if (Systems.Web.HttpStatusCode(candidateUrl, "") == System.Net.HttpStatusCode.OK)
                            {
                                Logger.UtilLogger.log("Changed Url (" + url_input + ") to :" + candidateUrl);
                                return candidateUrl;
                            }
                        }


                    }
                }
            }
            else if (url.Contains("dfs2.flightsim.com"))
            {
                // Removes every "dfs2." in the URL, which drops that subdomain from the host.
                return url.Replace("dfs2.", "");
            }
            else if (url.Contains("https://1drv.ms"))
            {
                // Encodes the whole share link as base64, strips the "=" padding and swaps "/" for
                // "_" and "+" for "-", then wraps it in the shares path ending in /root/content.
                string link = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(url));
                url = "https://api.onedrive.com/v1.0/shares/u!" + link.TrimEnd(new char[] { '=' }).Replace('/', '_').Replace('+', '-') + "/root/content";
            }
            return url;

        }
        /// <summary>
        /// Starts the download and returns at once. Progress and completion are reported only
        /// through the given handlers. The existing file is deleted before the online check. An
        /// offline file raises "File Offline", and every other exception goes to the completion
        /// handler as its error.
        /// </summary>
        public static void DownloadFileAsync(string url_input, string saveLocation, string cookie, AsyncCompletedEventHandler downloadFileCompleted, DownloadProgressChangedEventHandler downloadProgressChangedEventHandler)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                if (File.Exists(saveLocation))
                {
                    File.Delete(saveLocation);
                }
                string url = AdjustURL(url_input);

                if (FileOnline(url,cookie))
                    using (wc = new WebClient())
                    {

                        wc.Headers.Add("User-Agent", "GaltaRa");
                        if (cookie != "")
                        {
                            wc.Headers.Add("Cookie", cookie);
                        }
                        // Both handlers are attached before the download starts, so no progress or
                        // completion event can be missed.
                        wc.DownloadFileCompleted += downloadFileCompleted;
                        wc.DownloadProgressChanged += downloadProgressChangedEventHandler;
                        wc.DownloadFileAsync(new Uri(url), saveLocation);


                    }
                else
                {
                    // Thrown inside the try, so the catch below sees it first and tells it apart
                    // by its message.
                    throw new Exception("File Offline");
                }
            }
            catch (Exception x)
            {
                // Any exception whose message is exactly "File Offline" takes this path.
                if (x.Message == "File Offline")
                {
                    throw new Exception("File Offline");
                }
                // The handler runs on the calling thread before this method returns, with a null
                // sender, the error and Cancelled false.
                downloadFileCompleted(null, new AsyncCompletedEventArgs(x, false, null));

            }

        }
        /// <summary>
        /// Decodes until a pass changes nothing, so "&amp;amp;amp;" becomes "&amp;amp;" and then
        /// "&amp;"; null, empty and whitespace-only strings are returned as given.
        /// </summary>
        public static string RecursiveHtmlDecode(string str)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return str;
            }
            string decode = HttpUtility.HtmlDecode(str);
            while (decode != str)
            {
                str = decode;
                decode = HttpUtility.HtmlDecode(str);
            }
            return str;
        }




    }
}
