/*
 * Declares the license check, plus an extension that can also update the license from a key
 * string.
 */
using System.Diagnostics.CodeAnalysis;

namespace Zalvelor.GuiComponents.Drm
{
    public interface IDrmHelper
    {
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        DrmResult GetLicense();
    }
    
    public interface IRegistryKeyDrmHelper : IDrmHelper
    {
        void UpdateLicense(string key);
    }
}
