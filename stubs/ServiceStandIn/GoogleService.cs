// Stand-in of Google's OAuth2 sign-in and its GData contacts and groups feeds for this program.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace ServiceStandIn
{
    /// <summary>
    /// Codes and tokens carry their time and a signature made with the account, so they outlive a restart of the
    /// stand-in and stop working when account.txt changes. Groups are the contacts' CATEGORIES.
    /// </summary>
    internal sealed class GoogleService
    {
        private const int ExpiresIn = 3600, CodeLifetime = 600;
        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom", Gd = "http://schemas.google.com/g/2005",
            GContact = "http://schemas.google.com/contact/2008";
        private readonly HashSet<string> usedCodes = new HashSet<string>();

        public void Answer(HttpListenerContext context, Account account, IList<Contact> contacts)
        {
            HttpListenerRequest request = context.Request;
            string site = request.Url.GetLeftPart(UriPartial.Authority);
            switch (request.HttpMethod + " " + request.Url.AbsolutePath)
            {
                case "GET /google/auth":
                    AuthorisationPage(context, account);
                    break;
                case "POST /google/token":
                    Token(context, account);
                    break;
                case "GET /google/groups":
                    if (Authorized(context, account))
                        SendFeed(context, account, "Groups", contacts.SelectMany(c => c.Groups).Distinct().OrderBy(g => g, StringComparer.Ordinal)
                            .Select(g => new XElement(Atom + "entry", new XElement(Atom + "id", GroupId(site, g)), new XElement(Atom + "title", g))));
                    break;
                case "GET /google/contacts":
                    string group = request.QueryString["group"];
                    if (Authorized(context, account))
                        SendFeed(context, account, "Contacts", Enumerable.Range(0, contacts.Count)
                            .Where(i => group == null || contacts[i].Groups.Any(g => GroupId(site, g) == group))
                            .Select(i => ContactEntry(site, contacts[i], i + 1)));
                    break;
                default:
                    StandInServer.Send(context, 404, "text/plain", "Not found");
                    break;
            }
        }

        /// <summary>
        /// Shows the code for the configured account at once (the out-of-band page: the user copies the code).
        /// </summary>
        private static void AuthorisationPage(HttpListenerContext context, Account account)
        {
            string clientId = context.Request.QueryString["client_id"];
            if (string.IsNullOrEmpty(clientId) || context.Request.QueryString["response_type"] != "code")
            {
                StandInServer.Send(context, 400, "text/html", "<html><body><p>Error: invalid_request</p></body></html>\n");
                return;
            }
            // Issues the code for any client_id, with no sign-in or consent step, and never reads
            // redirect_uri. Google's endpoint signs the user in, asks for consent, and checks the
            // client and its registered redirect URI.
            string code = Sign(account, "code:" + clientId, Now());
            StandInServer.Send(context, 200, "text/html", "<html><head><title>Success code=" + code + "</title></head><body>\n<p>" +
                WebUtility.HtmlEncode(account.User + " lets " + clientId + " read the contacts. Copy this code into the program:") +
                "</p>\n<input type=\"text\" id=\"code\" readonly value=\"" + code + "\">\n</body></html>\n");
        }

        /// <summary>
        /// authorization_code (a code of this client, once, within 10 minutes) or refresh_token grant; else 400.
        /// </summary>
        private void Token(HttpListenerContext context, Account account)
        {
            var form = HttpUtility.ParseQueryString(StandInServer.ReadBody(context));
            string client = form["client_id"], code = form["code"], refreshToken = null, error = null;
            switch (form["grant_type"])
            {
                case "authorization_code":
                    long issued = Stamp(account, "code:" + client, code);
                    if (issued < 0 || Now() - issued > CodeLifetime || !usedCodes.Add(code))
                        error = "invalid_grant";
                    refreshToken = Sign(account, "refresh:" + client, 0);
                    break;
                case "refresh_token":
                    if (Stamp(account, "refresh:" + client, form["refresh_token"]) < 0)
                        error = "invalid_grant";
                    break;
                default:
                    error = "unsupported_grant_type";
                    break;
            }
            if (error != null)
                StandInServer.Send(context, 400, "application/json", "{\"error\":\"" + error + "\"}");
            else
                StandInServer.Send(context, 200, "application/json", "{\"access_token\":\"" + Sign(account, "access", Now() + ExpiresIn) +
                    "\",\"expires_in\":" + ExpiresIn + ",\"token_type\":\"Bearer\"" +
                    (refreshToken == null ? "" : ",\"refresh_token\":\"" + refreshToken + "\"") + "}");
        }

        private static bool Authorized(HttpListenerContext context, Account account)
        {
            string header = context.Request.Headers["Authorization"] ?? "";
            if (header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) && Stamp(account, "access", header.Substring(7).Trim()) > Now())
                return true;
            context.Response.AddHeader("WWW-Authenticate", "Bearer realm=\"Google\"");
            StandInServer.Send(context, 401, "text/plain", "Token invalid");
            return false;
        }

        private static XElement ContactEntry(string site, Contact contact, int number)
        {
            string fullName = string.Join(" ", new[] { contact.Prefix, contact.FirstName, contact.MiddleName, contact.LastName, contact.Suffix }
                .Where(part => part.Length > 0));
            return new XElement(Atom + "entry",
                new XElement(Atom + "id", site + "/google/contacts/" + number),
                new XElement(Atom + "title", contact.DisplayName),
                fullName.Length == 0 ? null : new XElement(Gd + "name", new XElement(Gd + "fullName", fullName),
                    new XElement(Gd + "givenName", contact.FirstName), new XElement(Gd + "familyName", contact.LastName)),
                contact.Organization.Length == 0 ? null : new XElement(Gd + "organization", new XAttribute("rel", Gd.NamespaceName + "#work"),
                    new XElement(Gd + "orgName", contact.Organization)),
                contact.Phones.Select(p => new XElement(Gd + "phoneNumber", new XAttribute("rel", Gd.NamespaceName + "#" + Rel(p)), p.Number)),
                contact.Groups.Select(g => new XElement(GContact + "groupMembershipInfo", new XAttribute("deleted", "false"),
                    new XAttribute("href", GroupId(site, g)))));
        }

        private static string Rel(Phone phone)
        {
            return phone.Kind != "fax" ? phone.Kind : phone.Is("WORK") ? "work_fax" : phone.Is("HOME") ? "home_fax" : "fax";
        }

        private static string GroupId(string site, string group)
        {
            return site + "/google/groups/" + Uri.EscapeDataString(group);
        }

        private static void SendFeed(HttpListenerContext context, Account account, string title, IEnumerable<XElement> entries)
        {
            var feed = new XElement(Atom + "feed", new XAttribute(XNamespace.Xmlns + "gd", Gd), new XAttribute(XNamespace.Xmlns + "gContact", GContact),
                new XElement(Atom + "id", account.User), new XElement(Atom + "updated", DateTime.UtcNow.ToString("s") + "Z"),
                new XElement(Atom + "title", account.User + "'s " + title), entries);
            StandInServer.Send(context, 200, "application/atom+xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + feed);
        }

        /// <summary>
        /// "stamp.nonce.signature" for the kind of token.
        /// </summary>
        private static string Sign(Account account, string kind, long stamp)
        {
            string stampAndNonce = stamp + "." + Guid.NewGuid().ToString("N").Substring(0, 8);
            return stampAndNonce + "." + Signature(account, kind, stampAndNonce);
        }

        /// <summary>
        /// The stamp of a token signed for this kind, or -1 when it is not one.
        /// </summary>
        private static long Stamp(Account account, string kind, string token)
        {
            string[] parts = (token ?? "").Split('.');
            long stamp;
            return parts.Length == 3 && long.TryParse(parts[0], out stamp) && parts[2] == Signature(account, kind, parts[0] + "." + parts[1]) ? stamp : -1;
        }

        private static string Signature(Account account, string kind, string stampAndNonce)
        {
            using (var sha = SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(account.User + ":" + account.Password + ":" + kind + ":" +
                    stampAndNonce))).Replace("-", "").Substring(0, 32).ToLowerInvariant();
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
