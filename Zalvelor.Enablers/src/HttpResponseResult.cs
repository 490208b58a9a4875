/*
 * Plain holder for the body text, status code, status text, cookies and content type of an HTTP
 * response. ToString leaves out the body text.
 */
using System.Net;

namespace Zalvelor.Enablers
{
    public class HttpResponseResult
    {
        public string Content;

        public HttpStatusCode StatusCode;

        public CookieCollection Cookies;

        public string StatusDescription;

        public string ContentType;

        public HttpResponseResult()
        {
        }

        /// <summary>
        /// Sets only the body; status, cookies and content type keep their defaults.
        /// </summary>
        public HttpResponseResult(string content)
        {
            Content = content;            
        }

        public override string ToString()
        {
            return string.Format("StatusCode: {0}, Cookies: {1}, StatusDescription: {2}, ContentType: {3}", StatusCode, Cookies, StatusDescription, ContentType);
        }
    }
}
