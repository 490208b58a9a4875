/*
 * Sends HTTP requests and copies each response into an HttpResponseResult. The GET helper builds a
 * request with network credentials, a fixed user agent and redirects turned off. It sends the
 * request through MakeWebRequest and returns only the body text. A 401 reply becomes
 * ZalvelorAuthenticationException, and any other failure is rethrown.
 */
using System.Net;
using System.IO;
using System.Reflection;
using Zalvelor.Globals;
using log4net;

namespace Zalvelor.Enablers
{
    public class HttpTransportHelper : IHttpTransportHelper
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const string UserAgent = "Zalvelor library";

        public HttpResponseResult MakeWebRequest(HttpWebRequest request)
        {
            if (log.IsDebugEnabled) log.DebugFormat("Sending request to [{0}]", request.Address);
            // The response and its reader are both disposed when this block ends, so the body is
            // read to the end here. The result holds the text, not the stream.
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    var result = new HttpResponseResult
                                     {
                                         Content = streamReader.ReadToEnd(), 
                                         Cookies = response.Cookies, 
                                         StatusCode = response.StatusCode, 
                                         StatusDescription = response.StatusDescription, 
                                         ContentType = response.ContentType
                                     };
                    if (log.IsDebugEnabled) log.DebugFormat("Received response: [{0}]", result);
                    return result;
                }             
            }
        }

        /// <summary>
        /// Make the http GET request. Contest of response is converted to string and returned.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="url">The URL.</param>
        /// <returns>Content of response as string.</returns>
        public string MakeHttpGetRequestAndConvertResponseToString(string username, string password, string url)
        {
            try
            {
                var request = PrepareWebRequest(url, username, password);
                var response = MakeWebRequest(request);

                if (log.IsDebugEnabled) log.DebugFormat("Received contacts XML: {0}", response.Content);

                return response.Content;
            }
            catch (WebException ex)
            {
                // Only protocol errors carry an HTTP response. Other statuses, such as timeouts or
                // name resolution failures, have no response to inspect and go straight to the
                // rethrow.
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    var statusCode = ((HttpWebResponse)ex.Response).StatusCode;

                    // A 401 becomes ZalvelorAuthenticationException so callers can tell bad
                    // credentials apart from other failures; any other error is rethrown
                    // unchanged.
                    if (HttpStatusCode.Unauthorized == statusCode)
                    {
                        throw new ZalvelorAuthenticationException();
                    }
                }

                // A bare throw keeps the original stack trace for every failure that is not a 401.
                throw;                
            }
        }

        /// <summary>
        /// Prepares the web request.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <returns></returns>
        private static HttpWebRequest PrepareWebRequest(string url, string username, string password)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);

            request.Method = "GET";
            request.UserAgent = UserAgent;
            request.KeepAlive = true;
            // Redirects are not followed, so a 3xx reply comes back to the caller instead of the
            // page it points to.
            request.AllowAutoRedirect = false;
            request.SendChunked = false;
            // After the first authenticated request, PreAuthenticate sends the credentials on
            // later requests to the same URI without waiting for a 401 challenge.
            request.PreAuthenticate = true;
            request.Credentials = new NetworkCredential(username, password);
            return request;
        }
    }
}
