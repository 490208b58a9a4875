// Stand-in of the MemoToo CSV export, the Plaxo Portable Contacts list and the Yahoo login and contacts feed for this program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace ServiceStandIn
{
    internal sealed class WebServices
    {
        private static readonly string[] MemoTooColumns =
        {
            "Title", "LastName", "FirstName", "Suffix", "Company", "Department", "JobTitle", "EmailAddress", "Email2Address",
            "HomeStreet", "HomePostalCode", "HomeCity", "HomeState", "HomeCountry", "BusinessStreet", "BusinessPostalCode",
            "BusinessCity", "BusinessState", "BusinessCountry", "HomePhone", "MobilePhone", "HomeFax", "BusinessPhone",
            "BusinessMobile", "BusinessFax", "PersonalWebPage", "WebPage", "Birthday", "Notes", "Groups", "Nickname",
            "Middlename", "Email3Address", "OtherPhone", "OtherMobile", "OtherFax", "OtherStreet", "OtherPostalCode",
            "OtherCity", "OtherState", "OtherCountry", "SkypeId", "Msnid", "AIMID", "Pager", "CarPhone", "ManagersName",
            "AssistantsName", "AssistantsPhone", "Parent", "Spouse", "Children", "User1", "User2", "User3", "User4"
        };

        private readonly HashSet<string> challenges = new HashSet<string>();
        private readonly HashSet<string> yahooSessions = new HashSet<string>();

        public void Answer(HttpListenerContext context, Account account, IList<Contact> contacts)
        {
            HttpListenerRequest request = context.Request;
            switch (request.HttpMethod + " " + request.Url.AbsolutePath)
            {
                case "GET /memotoo/contacts.csv":
                    if (Authorized(context, account, "MemoToo"))
                        StandInServer.Send(context, 200, "text/csv", MemoTooCsv(contacts));
                    break;
                case "GET /plaxo/contacts":
                    if (Authorized(context, account, "Plaxo"))
                        StandInServer.Send(context, 200, "text/xml", PlaxoXml(contacts));
                    break;
                case "GET /yahoo/login":
                    StandInServer.Send(context, 200, "text/html", LoginPage(request, null));
                    break;
                case "POST /yahoo/login":
                    YahooLogin(context, account);
                    break;
                case "GET /yahoo/contacts":
                    Cookie cookie = request.Cookies["Y"];
                    if (cookie != null && yahooSessions.Contains(cookie.Value))
                    {
                        StandInServer.Send(context, 200, "text/xml", YahooXml(contacts));
                        break;
                    }
                    context.Response.RedirectLocation = Site(request) + "/yahoo/login";
                    StandInServer.Send(context, 302, "text/html", "Please sign in");
                    break;
                default:
                    StandInServer.Send(context, 404, "text/plain", "Not found");
                    break;
            }
        }

        /// <summary>
        /// Basic authentication; without the right credentials the answer is a 401 challenge.
        /// </summary>
        private static bool Authorized(HttpListenerContext context, Account account, string realm)
        {
            string header = context.Request.Headers["Authorization"], pair = null;
            if (header != null && header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                }
                catch (FormatException)
                {
                }
            }
            if (account.Matches(pair))
                return true;
            context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"" + realm + "\"");
            StandInServer.Send(context, 401, "text/plain", "Unauthorized");
            return false;
        }

        private static string MemoTooCsv(IList<Contact> contacts)
        {
            var csv = new StringBuilder();
            csv.Append(Quote(MemoTooColumns)).Append("\r\n");
            foreach (Contact contact in contacts)
            {
                var row = new string[MemoTooColumns.Length];
                Put(row, contact.Prefix, "Title");
                Put(row, contact.LastName, "LastName");
                Put(row, contact.FirstName, "FirstName");
                Put(row, contact.Suffix, "Suffix");
                Put(row, contact.Organization, "Company");
                Put(row, contact.MiddleName, "Middlename");
                foreach (Phone phone in contact.Phones)
                    Put(row, phone.Number, MemoTooPhoneColumns(phone));
                csv.Append(Quote(row)).Append("\r\n");
            }
            return csv.ToString();
        }

        private static string[] MemoTooPhoneColumns(Phone phone)
        {
            bool work = phone.Is("WORK");
            switch (phone.Kind)
            {
                case "fax":
                    return new[] { work ? "BusinessFax" : "HomeFax", "OtherFax" };
                case "mobile":
                    return work ? new[] { "BusinessMobile", "MobilePhone", "OtherMobile" } : new[] { "MobilePhone", "BusinessMobile", "OtherMobile" };
                case "work":
                    return new[] { "BusinessPhone", "OtherPhone" };
                case "home":
                    return new[] { "HomePhone", "OtherPhone" };
                default:
                    return new[] { phone.Is("PAGER") ? "Pager" : phone.Is("CAR") ? "CarPhone" : "OtherPhone" };
            }
        }

        /// <summary>
        /// Puts the value in the first of the columns still empty; a value with no free column is left out.
        /// </summary>
        private static void Put(string[] row, string value, params string[] columns)
        {
            foreach (string column in columns)
            {
                int index = Array.IndexOf(MemoTooColumns, column);
                if (string.IsNullOrEmpty(row[index]))
                {
                    row[index] = value;
                    return;
                }
            }
        }

        private static string Quote(IEnumerable<string> fields)
        {
            return string.Join(",", fields.Select(field => "\"" + (field ?? "").Replace("\"", "\"\"") + "\""));
        }

        private static string PlaxoXml(IList<Contact> contacts)
        {
            return Xml(w =>
            {
                w.WriteStartElement("response");
                w.WriteElementString("startIndex", "0");
                w.WriteElementString("itemsPerPage", contacts.Count.ToString());
                w.WriteElementString("totalResults", contacts.Count.ToString());
                for (int i = 0; i < contacts.Count; i++)
                {
                    w.WriteStartElement("entry");
                    w.WriteElementString("id", (i + 1).ToString());
                    w.WriteElementString("displayName", contacts[i].DisplayName);
                    foreach (Phone phone in contacts[i].Phones)
                    {
                        w.WriteStartElement("phoneNumbers");
                        // The type goes in an attribute and the number as text, whereas Portable
                        // Contacts gives each phone number as value and type sub-fields.
                        w.WriteAttributeString("type", phone.Kind);
                        w.WriteString(phone.Number);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            });
        }

        private static string YahooXml(IList<Contact> contacts)
        {
            return Xml(w =>
            {
                w.WriteStartElement("addressbook");
                w.WriteElementString("request-status", "OK");
                foreach (Contact contact in contacts)
                {
                    w.WriteStartElement("contact");
                    var fields = new[]
                    {
                        "first-name", contact.FirstName, "last-name", contact.LastName, "company", contact.Organization,
                        "home-phone", Number(contact, "home"), "work-phone", Number(contact, "work"),
                        "mobile-phone", Number(contact, "mobile"), "fax", Number(contact, "fax")
                    };
                    for (int i = 0; i < fields.Length; i += 2)
                        if (!string.IsNullOrEmpty(fields[i + 1]))
                            w.WriteElementString(fields[i], fields[i + 1]);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            });
        }

        private static string Number(Contact contact, string kind)
        {
            Phone phone = contact.Phones.FirstOrDefault(p => p.Kind == kind);
            return phone == null ? null : phone.Number;
        }

        private static string Xml(Action<XmlWriter> write)
        {
            var text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true }))
                write(writer);
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + text;
        }

        /// <summary>
        /// The login form: on one line, action before name; hidden inputs with name before value.
        /// </summary>
        private string LoginPage(HttpListenerRequest request, string error)
        {
            string challenge = Guid.NewGuid().ToString("N"), site = Site(request);
            challenges.Add(challenge);
            return "<html><head><title>Sign in</title></head><body>\n" +
                (error == null ? "" : "<p class=\"error\">" + error + "</p>\n") +
                "<form method=\"post\" action=\"" + site + "/yahoo/login\" autocomplete=\"off\" name=\"login_form\">\n" +
                "<input type=\"hidden\" name=\".challenge\" value=\"" + challenge + "\">\n" +
                "<input type=\"hidden\" name=\".done\" value=\"" + site + "/yahoo/contacts\">\n" +
                "<input type=\"text\" name=\"login\" value=\"\">\n" +
                "<input type=\"password\" name=\"passwd\" value=\"\">\n" +
                "<input type=\"submit\" value=\"Sign In\">\n</form></body></html>\n";
        }

        /// <summary>
        /// Right credentials with a challenge from a login page: 302 with the session cookie; else the form again.
        /// </summary>
        private void YahooLogin(HttpListenerContext context, Account account)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in StandInServer.ReadBody(context).Split('&'))
            {
                int equals = pair.IndexOf('=');
                if (equals > 0)
                    form[Unescape(pair.Substring(0, equals))] = Unescape(pair.Substring(equals + 1));
            }
            string challenge, login, password, done;
            form.TryGetValue(".challenge", out challenge);
            form.TryGetValue("login", out login);
            form.TryGetValue("passwd", out password);
            form.TryGetValue(".done", out done);
            if (challenge == null || !challenges.Remove(challenge) || !account.Matches(login + ":" + password))
            {
                StandInServer.Send(context, 200, "text/html", LoginPage(context.Request, "Invalid ID or password."));
                return;
            }
            string session = Guid.NewGuid().ToString("N");
            yahooSessions.Add(session);
            context.Response.AppendHeader("Set-Cookie", "Y=" + session + "; Path=/");
            context.Response.RedirectLocation = done ?? Site(context.Request) + "/yahoo/contacts";
            StandInServer.Send(context, 302, "text/html", "Signed in");
        }

        private static string Unescape(string value)
        {
            return Uri.UnescapeDataString(value.Replace('+', ' '));
        }

        private static string Site(HttpListenerRequest request)
        {
            return request.Url.GetLeftPart(UriPartial.Authority);
        }
    }
}
