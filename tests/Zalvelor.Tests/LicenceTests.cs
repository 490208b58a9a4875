/*
 * Builds the licence helpers over the DRM COM client front end and checks the result each one
 * reports. With the client used here, every helper reports Trial, including the registry-key
 * helper after a key is stored. A client that failed to initialise gives SkypeNotRunning. The
 * finally block removes the Software\Zalvelor registry tree the test may have written, and does
 * nothing if it is absent.
 */
using System;
using Microsoft.Win32;
using Xunit;
using Zalvelor.GuiComponents.Drm;

namespace Zalvelor.Tests
{
    public class LicenceTests
    {
        /// <summary>
        /// Reports a failed initialisation and throws from every other member, so the last
        /// assertion passes only if no NullReferenceException leaves GetLicense.
        /// </summary>
        private sealed class AbsentClient : IDrmComClientFrontEnd
        {
            public bool WasSuccessfullyInitialized { get { return false; } }
            public bool IsServiceAvailable { get { throw new NullReferenceException(); } }
            public Exception InitializationException { get { return new DllNotFoundException(); } }
            public bool IsLicenseValid(string titleId) { throw new NullReferenceException(); }
            public int LicenseType(string titleId) { throw new NullReferenceException(); }
        }

        [Fact]
        public void NoPathGivesPurchased()
        {
            var client = new DrmComClientFrontEnd();
            var fromClient = new DrmHelperFromSkype(client);
            var withKey = new RegistryKeyDrmHelper(fromClient, client);
            try
            {
                withKey.UpdateLicense("AAAA-BBBB-CCCC-DDDD");

                Assert.Equal(DrmResult.Trial, fromClient.GetLicense());
                Assert.Equal(DrmResult.Trial, withKey.GetLicense());
                Assert.Equal(DrmResult.Trial, new RegistryKeyDrmHelper(new FakeDrmHelper(DrmResult.Trial), client).GetLicense());
                var absent = new AbsentClient();
                Assert.Equal(DrmResult.SkypeNotRunning, new RegistryKeyDrmHelper(new DrmHelperFromSkype(absent), absent).GetLicense());
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Zalvelor", false);
            }
        }
    }
}
