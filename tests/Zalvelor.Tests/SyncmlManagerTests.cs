/*
 * Runs SyncmlManager.DoServerRefresh against a local SyncML server served from the test data
 * folder, with real HTTP through a counting wrapper around HttpSender. The expected contact count
 * comes from the vCards in that data, and the credentials from the first line of account.txt as
 * user:password. It then checks the error mapping for a wrong password and for a target database
 * other than contacts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using ServiceStandIn;
using Xunit;
using Zalvelor.Globals;
using Zalvelor.SyncmlTransport;

namespace Zalvelor.Tests
{
    public class SyncmlManagerTests
    {
        /// <summary>
        /// Counts posts and records the status the client sends for the server's SyncHdr before
        /// delegating to the real sender.
        /// </summary>
        private sealed class CountingSender : IHttpSender
        {
            private readonly HttpSender sender = new HttpSender();
            public int Posts;
            public readonly List<int?> HeaderAcknowledgements = new List<int?>();

            public SyncmlPacket SendPacket(SyncmlPacket syncmlPacket, Uri url)
            {
                Posts++;
                Status headerStatus = syncmlPacket.GetStatusByCmd("SyncHdr");
                if (headerStatus != null)
                    HeaderAcknowledgements.Add(headerStatus.Data);
                return sender.SendPacket(syncmlPacket, url);
            }
        }

        [Fact]
        public void DoServerRefresh_GetsEveryContactFromTheServiceStandInAndMapsItsRefusals()
        {
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            string[] account = File.ReadAllLines(Path.Combine(data, "account.txt"))[0].Split(':');
            int vcards = Regex.Matches(File.ReadAllText(Path.Combine(data, "contacts.vcf")), "BEGIN:VCARD").Count;
            // Binding to port 0 lets the system pick a free port, which is read and released so
            // the server can take it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = new StandInServer();
            server.Start(port, data);
            try
            {
                var sender = new CountingSender();
                var manager = new SyncmlManager(sender, new CancelCheck(true));
                var setting = new SyncmlSetting
                {
                    Url = new Uri("http://localhost:" + port + "/syncml/zyb"),
                    UserName = account[0],
                    Password = account[1],
                    SourceLocUri = "Zalvelor_test",
                    TargetContactDb = "./contacts"
                };

                var contacts = manager.DoServerRefresh(setting);

                Assert.Equal(vcards, contacts.Count);
                Assert.True(sender.Posts > 2, "contacts come over several messages");
                // Every post except the first must acknowledge the previous server header with
                // 200; the first carries no such status, so the list has Posts - 1 entries.
                Assert.Equal(Enumerable.Repeat((int?)200, sender.Posts - 1), sender.HeaderAcknowledgements);
                var dvorak = contacts.Single(c => c.LastName == "Dvořák");
                Assert.Equal("Antonín", dvorak.FirstName);
                Assert.Contains(dvorak.Phones, p => p.Number == "+420 222 333 444 x55");

                // A wrong password must surface as the authentication exception, not a generic
                // failure.
                setting.Password = "wrong";
                Assert.Throws<ZalvelorAuthenticationException>(() => manager.DoServerRefresh(setting));

                setting.Password = account[1];
                // The account's own password is restored so that only the target database is
                // wrong, giving an application exception with a specific message.
                setting.TargetContactDb = "./calendar";
                var ex = Assert.Throws<ZalvelorApplicationException>(() => manager.DoServerRefresh(setting));
                Assert.StartsWith("Invalid destination contacts database", ex.Message);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
