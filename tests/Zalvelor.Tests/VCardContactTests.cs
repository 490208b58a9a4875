/*
 * Checks that VCardContact parses a vCard's N and ORG fields and TEL lines into typed phones, and
 * decodes quoted-printable and base64 values.
 */
using Xunit;
using Zalvelor.SyncmlTransport.VCard;

namespace Zalvelor.Tests
{
    public class VCardContactTests
    {
        [Fact]
        public void ParsesNamesOrganisationAndEveryTelLine()
        {
            // N holds last, first, additional names, prefix and suffix in that order; the TEL;WORK
            // line has no number and is dropped, leaving 3 phones.
            var contact = new VCardContact(
                "BEGIN:VCARD\nVERSION:2.1\nN:Novak;Jan;Karel;Ing.;CSc.\nORG:Acme\n" +
                "TEL;CELL:+420111\nTEL;TYPE=HOME,VOICE:222\nTEL;VIDEO:333\nTEL;WORK:\nEND:VCARD\n");

            Assert.Equal("Novak", contact.LastName);
            Assert.Equal("Jan", contact.FirstName);
            Assert.Equal("Karel", contact.AdditionalNames);
            Assert.Equal("Ing.", contact.HonorificPrefixes);
            Assert.Equal("CSc.", contact.HonorificSuffixes);
            Assert.Equal("Acme", contact.Organization);
            Assert.Equal(3, contact.Phones.Count);
            Assert.Equal(PhoneTypes.Mobile, contact.Phones[0].PhoneTypes);
            // Several TYPE values combine into one flags value, shown as "Home, Voice".
            Assert.Equal("Home, Voice", contact.Phones[1].PhoneTypes.ToString());
            Assert.Equal(PhoneTypes.Video, contact.Phones[2].PhoneTypes);
        }

        [Fact]
        public void DecodesQuotedPrintableAcrossSoftBreaksAndBase64()
        {
            var contact = new VCardContact(
                "BEGIN:VCARD\nN;ENCODING=QUOTED-PRINTABLE;CHARSET=UTF-8:Dvo=C5=99=\n=C3=A1k;Jan\n" +
                "ORG;ENCODING=BASE64;CHARSET=UTF-8:xaBrb2RhIHMuci5vLg==\nEND:VCARD\n");

            Assert.Equal("Dvořák", contact.LastName);
            Assert.Equal("Jan", contact.FirstName);
            Assert.Equal("Škoda s.r.o.", contact.Organization);
            // A trailing "=" is a soft break, so the value continues on the next line.
            Assert.Equal("Acme Ltd", new VCardContact("BEGIN:VCARD\nORG;ENCODING=QUOTED-PRINTABLE:Acme=20=\nLtd\nEND:VCARD\n").Organization);
        }
    }
}
