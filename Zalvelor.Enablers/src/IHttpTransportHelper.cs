using System.Net;

namespace Zalvelor.Enablers
{
    public interface IHttpTransportHelper
    {
        /// <summary>
        /// Makes the web request and return the response.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        HttpResponseResult MakeWebRequest(HttpWebRequest request);

        /// <summary>
        /// Make the http GET request. Contest of response is converted to string and returned.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="url">The URL.</param>
        /// <returns>Content of response as string.</returns>
        string MakeHttpGetRequestAndConvertResponseToString(string username, string password, string url);
    }
}
