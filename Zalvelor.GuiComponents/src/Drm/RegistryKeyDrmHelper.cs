/*
 * Puts a typed licence key in front of another IDrmHelper: GetLicense reads the stored key and, if
 * the licence client is initialised and accepts it, answers at once. UpdateLicense only stores the
 * key; it is checked on the next GetLicense.
 */
using System.Reflection;
using log4net;
using Microsoft.Win32;

namespace Zalvelor.GuiComponents.Drm
{
    /// <summary>
    /// Keeps the licence key the user typed in the current user's registry. The licence is
    /// Purchased only when the licence client holds that key's licence valid; otherwise the
    /// wrapped helper answers.
    /// </summary>
    public class RegistryKeyDrmHelper : IRegistryKeyDrmHelper
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string KeyPath = @"Software\Zalvelor";
        private const string ValueName = "LicenseKey";

        private readonly IDrmHelper drmHelper;
        private readonly IDrmComClientFrontEnd drmClient;

        public RegistryKeyDrmHelper(IDrmHelper drmHelper, IDrmComClientFrontEnd drmClient)
        {
            this.drmHelper = drmHelper;
            this.drmClient = drmClient;
        }

        public DrmResult GetLicense()
        {
            string key = StoredKey();
            // Short-circuit order: with no stored key, or an uninitialised client, the client is
            // never asked about the key.
            if (!string.IsNullOrEmpty(key) && drmClient.WasSuccessfullyInitialized && drmClient.IsLicenseValid(key))
            {
                return DrmResult.Purchased;
            }
            // Every other case, a rejected key included, gets the wrapped helper's answer.
            return drmHelper.GetLicense();
        }

        public void UpdateLicense(string key)
        {
            using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                // CreateSubKey creates the key on first use; a later call overwrites the earlier
                // key.
                registryKey.SetValue(ValueName, key);
            }
            log.Info("Licence key was stored.");
        }

        private static string StoredKey()
        {
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                // A missing key or a value that is not a string gives null, which GetLicense
                // treats as no key.
                return registryKey == null ? null : registryKey.GetValue(ValueName) as string;
            }
        }
    }
}
