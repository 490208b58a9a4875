/*
 * Declares a loader that produces one converter setting through Load.
 */
namespace Zalvelor.GuiComponents.CountryLocation
{
    public interface ICountryConverterLoader
    {
        IConverterSetting Load();
    }
}
