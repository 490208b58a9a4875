/*
 * Logs into a web site by scraping its HTML login form, then downloads contacts as a string using
 * the session cookies. LoadContacts fixes the order. GetLoginForm fetches the page from
 * YahooLoginUrl, GetFormPostUrl extracts the form action, and SetFormValues rebuilds the form body
 * from the hidden fields plus the credentials. SendLoginRequest posts that body and keeps the
 * cookies, and GetContactsString sends them to YahooContactsUrl. Both URL properties must be set
 * before LoadContacts; each request gets a fresh cookie container, and redirects are not followed
 * so the login redirect itself can be checked.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using log4net;
using Zalvelor.Controller;
using Zalvelor.Globals;

namespace Zalvelor.Enablers
{
    public class YahooSpecific : IYahooSpecific
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
                private readonly IHttpTransportHelper httpTransportHelper;
        /// <summary>
        /// UTF-8 without a byte-order mark, so the posted form body starts directly with the first
        /// field.
        /// </summary>
        private readonly Encoding utf8Encoding = new UTF8Encoding(false);

        public YahooSpecific(IHttpTransportHelper httpTransportHelper)
        {
            this.httpTransportHelper = httpTransportHelper;
        }

        public IHttpTransportHelper HttpTransportHelper { get { return httpTransportHelper; } }

        public string YahooLoginUrl { get; set; }

        public string YahooContactsUrl { get; set; }

        public string LoadContacts(string username, string password)
        {
            var loginForm = GetLoginForm();
            var action = GetFormPostUrl(loginForm);
            var values = SetFormValues(loginForm, username, password);
            var cookies = SendLoginRequest(action, values);
            return GetContactsString(cookies);
        }


        public static string GetFormPostUrl(string content)
        {
            // Returns the action of the first form tag in which action comes before
            // name="login_form"; no match gives an empty string. Multiline only changes ^ and $,
            // so "." still stops at a newline and the whole tag must sit on one line.
            return GetRegExParsedValue("<\\s*form.*?action=\"(?<RetVal>.*?)\".*?name=\"login_form\".*?>", content);
        }

        

        public string GetContactsString(CookieCollection cookies)
        {
            var webRequest = PrepareWebRequest(YahooContactsUrl, HttpMethod.GET);

            // The login cookies go into this request's fresh container so the contacts request
            // carries the session.
            webRequest.CookieContainer.Add(cookies);

            var responseResult = httpTransportHelper.MakeWebRequest(webRequest);

            log.DebugFormat("Received contacts XML: {0}", responseResult.Content);
            return responseResult.Content;
        }

        public static string SetFormValues(string content, string username, string password)
        {
            // The login and passwd inputs are left out of the scraped fields because the
            // credentials are appended after them. The scraped part already ends with "&", so
            // hidden field a=1 gives "a=1&login=u&passwd=p".
            var res = GetInputControlsNameAndValueInPage(content, new HashSet<string>() { "login", "passwd" });
            var sb = new StringBuilder(res);
            // The scraped hidden values come back HTML-decoded and escaped; the credentials are
            // escaped here.
            sb.AppendFormat("{0}={1}&{2}={3}", "login", Uri.EscapeDataString(username ?? string.Empty), "passwd", Uri.EscapeDataString(password ?? string.Empty));
            return sb.ToString();
        }

        public string GetLoginForm()
        {
            var webRequest = PrepareWebRequest(YahooLoginUrl, HttpMethod.GET);

            var responseResult = httpTransportHelper.MakeWebRequest(webRequest);

            // Any status other than 200 counts as a communication failure, including a redirect,
            // since redirects are not followed.
            if(responseResult.StatusCode != HttpStatusCode.OK)
            {
                log.ErrorFormat("Received non-ok status during requesting login page. Received status: {0}", responseResult.StatusCode);
                log.DebugFormat("Received content: {0}", responseResult.Content);
                throw new YahooCommunicationException();
            }
            return responseResult.Content;
        }

        public CookieCollection SendLoginRequest(string loginPushUrl, string formValues)
        {
            var req = PrepareWebRequest(loginPushUrl, HttpMethod.POST);

            // Form encoding matches the "name=value&" body built by SetFormValues.
            req.ContentType = "application/x-www-form-urlencoded";

            using (Stream stream = req.GetRequestStream())
            {
                using (var sw = new StreamWriter(stream, utf8Encoding))
                {
                    sw.Write(formValues);
                    sw.Close();
                    stream.Flush();
                }
            }

            var responseResult = httpTransportHelper.MakeWebRequest(req);

            // Only 302 Found counts as a successful login, which works because redirects are not
            // followed; any other status, 200 included, is reported as an authentication failure.
            if (responseResult.StatusCode != HttpStatusCode.Found)
            {
                log.ErrorFormat("Receive unsuccessfull HTTP status: {0} - {1}. Treat as invalid username/password", responseResult.StatusCode, responseResult.StatusDescription);
                log.DebugFormat("Received content-type: {0}, content: {1}", responseResult.ContentType, responseResult.Content);
                throw new ZalvelorAuthenticationException();
            }

            var cookies = responseResult.Cookies;

            // Null and empty cookie collections are logged differently but raise the same
            // YahooGeneralException.
            if(cookies == null)
            {
                log.Error("Received cookie collection is null, throw YahooGeneralException");
                throw new YahooGeneralException();
            }

            if(cookies.Count == 0)
            {
                log.ErrorFormat("Receive empty cookie collection, throw YahooGeneralException.  HTTP status: {0} - {1}", responseResult.StatusCode, responseResult.StatusDescription);
                log.DebugFormat("Received content-type: {0}, content: {1}", responseResult.ContentType, responseResult.Content);
                throw new YahooGeneralException();
            }
            
            return cookies;
        }

        enum HttpMethod { GET, POST }

        /// <summary>
        /// Each request gets its own CookieContainer, so cookies carry over only where a caller
        /// adds them, as GetContactsString does. UseDefaultCredentials offers the current Windows
        /// logon if the server asks for it, and SendChunked off sends the body with a plain content
        /// length.
        /// </summary>
        private static HttpWebRequest PrepareWebRequest(string url, HttpMethod httpMethod)
        {
            var req = (HttpWebRequest)WebRequest.Create(url);

            req.Method = httpMethod.ToString();
            req.KeepAlive = true;
            req.AllowAutoRedirect = false;
            req.UseDefaultCredentials = true;
            req.SendChunked = false;
            req.CookieContainer = new CookieContainer();

            return req;
        }


        private static string GetRegExParsedValue(string strPattern, string strSearch)
        {
            var re = new Regex(strPattern, RegexOptions.Multiline);

            //Match the search string with the pattern
            Match m = re.Match(strSearch);
            // No match gives an empty string rather than null.
            if (!m.Success) return string.Empty;

            return m.Groups["RetVal"].Value;
        }

        public static string GetInputControlsNameAndValueInPage(string pageContent, HashSet<string> ignoreParemeters)
        {
            // Captures inputs with a double-quoted name before a double-quoted value, on one line.
            // Example: <input type="hidden" name="a" value="x&amp;y"> adds "a=x%26y&", because the
            // value is HTML-decoded and then URI-escaped.
            var re = new Regex("<\\s*input.*?name\\s*=\\s*\"(?<Name>.*?)\".*?value\\s*=\\s*\"(?<ParameterValue>.*?)\".*?>", RegexOptions.Multiline);

            var matchCollection = re.Matches(pageContent);
            var retVal = string.Empty;
            string parameterName;
            foreach (Match match in matchCollection)
            {
                parameterName = match.Groups["Name"].Value;
                // Names are matched case-sensitively against the ignore set and are appended
                // without escaping; only values are escaped.
                if (!ignoreParemeters.Contains(parameterName))
                {
                    retVal += parameterName + "=" + Uri.EscapeDataString(WebUtility.HtmlDecode(match.Groups["ParameterValue"].Value)) + "&";
                }
            }
            return retVal;
        }
    }
}
