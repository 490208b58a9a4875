// Stand-in for the licence (DRM) client: the licence service is there and refuses every licence.
namespace lorbeTo
{
    public class DRMClientV2Class : IDRMClientV2
    {
        /// <summary>
        /// Licence type reported for a title that holds no licence.
        /// </summary>
        public const int NoLicense = 0;

        public bool IsServiceAvailable
        {
            get { return true; }
        }

        public bool get_IsLicenseValid(string titleId)
        {
            return false;
        }

        public int get_LicenseType(string titleId)
        {
            return NoLicense;
        }
    }
}
