/*
 * Implements the license check by returning the result fixed at construction, without querying any
 * license service.
 */
namespace Zalvelor.GuiComponents.Drm
{
    public class FakeDrmHelper : IDrmHelper
    {
        private readonly DrmResult drmResult;

        public FakeDrmHelper(DrmResult fakedDrmResult)
        {
            drmResult = fakedDrmResult;
        }

        public DrmResult GetLicense()
        {
            return drmResult;
        }
    }
}
