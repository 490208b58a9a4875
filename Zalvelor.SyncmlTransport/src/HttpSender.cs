/*
 * Sends one SyncML packet as an HTTP POST and parses the reply body into a new SyncmlPacket. The
 * packet's full string, credentials included, is written as UTF-8 without a byte order mark.
 * Transport errors of any kind are wrapped as CommunicationError, while the reply is parsed
 * outside that wrapper.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using log4net;

namespace Zalvelor.SyncmlTransport
{
    public class HttpSender : IHttpSender
    {
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Encoding utf8Encoding = new UTF8Encoding(false);

        public SyncmlPacket SendPacket( SyncmlPacket syncmlPacket, Uri url)
        {
            string strResponse;
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);

                // Each request closes its connection afterwards, is not chunked and skips the
                // 100-continue handshake.
                request.ServicePoint.Expect100Continue = false;
                request.KeepAlive = false;
                request.Method = "POST";
                request.SendChunked = false;
                request.ContentType = "application/vnd.syncml+xml; charset=\"" + utf8Encoding.BodyName + "\"";
                request.UserAgent = "SharpSyncLib, ver 0.0.5.3";
                request.Accept = "application/vnd.syncml+xml";
                request.Headers.Add("Accept-Charset", utf8Encoding.BodyName);

                // Logging uses ToString, which masks the credential data, while the body sent
                // below uses GetFullString.
                if (log.IsDebugEnabled)
                    log.DebugFormat("Send request to the [{0}] (username/password banned):{1}", url, syncmlPacket);

                var requestXml = syncmlPacket.GetFullString();

                // Send Request
                using (var requestStream = request.GetRequestStream())
                {
                    using (var syncmlStream = new StreamWriter(requestStream, utf8Encoding))
                    {
                        syncmlStream.Write(requestXml);
                        syncmlStream.Close();
                        requestStream.Flush();
                    }
                }

                // GetResponse throws for error HTTP statuses, so those also end up as
                // CommunicationError.
                using (var httpResponse = (HttpWebResponse)request.GetResponse())
                {
                    strResponse = GetStringResponse(httpResponse);
                }
            }
            catch (Exception ex)
            {
                throw new SyncmlSyncException(ExceptionType.CommunicationError, ex.Message, ex);
            }

            if (log.IsDebugEnabled)
                log.DebugFormat("Received response:{0}", strResponse);

            // Errors while parsing the reply, such as a missing namespace or SyncHdr, surface as
            // InvalidContent or XML exceptions, not as CommunicationError.
            return new SyncmlPacket(strResponse);
        }
   

        private static string GetStringResponse(HttpWebResponse httpResponse)
        {
            string strResponse;
            using (var webStream = httpResponse.GetResponseStream())
            {
                // The reader uses UTF-8 with byte order mark detection and does not consult the
                // response's charset header.
                var responseStreamReader = new StreamReader(webStream);
                strResponse = responseStreamReader.ReadToEnd();
            }
            return strResponse;
        }
    }
}
