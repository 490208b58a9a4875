namespace Zalvelor.GuiComponents.Drm
{
    /// <summary>
    /// Asks the licence client, which runs with Skype, whether this product's licence is valid.
    /// </summary>
    public class DrmHelperFromSkype : IDrmHelper
    {
        private const string TitleId = "Zalvelor";

        private readonly IDrmComClientFrontEnd drmClient;

        public DrmHelperFromSkype(IDrmComClientFrontEnd drmClient)
        {
            this.drmClient = drmClient;
        }

        public DrmResult GetLicense()
        {
            if (!drmClient.WasSuccessfullyInitialized || !drmClient.IsServiceAvailable)
            {
                return DrmResult.SkypeNotRunning;
            }
            return drmClient.IsLicenseValid(TitleId) ? DrmResult.Purchased : DrmResult.Trial;
        }
    }
}
