/*
 * Exposes the current culture name as a read-only string for callers.
 */
namespace Zalvelor.GuiComponents.CountryLocation
{
    public interface ICultureInfoLoader
    {
        string CurrentCulture { get; }
    }
}
