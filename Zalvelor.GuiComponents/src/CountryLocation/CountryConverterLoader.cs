/*
 * Picks a phone-number converter setting from the country of the current culture. Load asks the
 * culture loader for a culture name such as "de-DE", takes its country part, upper-cases it and
 * looks it up in the injected countrySettings map. A match is parsed by CountryConfigSetting into
 * either a replace setting or an append setting. A culture without a country part, a country
 * missing from the map, or any exception while loading all give null, so callers must be ready for
 * a null setting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using log4net;

namespace Zalvelor.GuiComponents.CountryLocation
{
    public class CountryConverterLoader : ICountryConverterLoader
    {
        /// <summary>
        /// Keyed by the upper-case country part of a culture name. The map is held by reference,
        /// not copied, and CountrySettings exposes that same instance.
        /// </summary>
        private readonly Dictionary<string, string> countrySettings;
        private ICultureInfoLoader cultureInfoLoader;

        public CountryConverterLoader(ICultureInfoLoader cultureInfoLoader,
                                       Dictionary<string, string> countrySettings)
        {
            this.cultureInfoLoader = cultureInfoLoader;
            this.countrySettings = countrySettings;
        }

        public IDictionary<string, string> CountrySettings
        {
            get { return countrySettings; }
        }

        ///<summary> 
        /// Logger. 
        /// </summary> 
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public IConverterSetting Load()
        {
            try
            {
                // A culture without a country part comes back as the empty marker and goes through
                // the same ContainsKey check.
                string currentCountry = FindCountryNameUsingCurrentCulture();

                if (currentCountry != null && countrySettings.ContainsKey(currentCountry))
                {
                    return CreateAppendOrReplaceSetting(currentCountry); // found replace or append country
                }
            }
            catch (Exception e)
            {
                log.Error("Error during loading ConverterSetting based on current regional settings. " +
                                "Return null setting.", e);
            }

            return null;
        }

        private IConverterSetting CreateAppendOrReplaceSetting(string countryKey)
        {
            IConverterSetting converterSetting;
            // The country's raw setting string decides, through CountryConfigSetting, whether
            // leading digits are replaced or a prefix is appended.
            CountryConfigSetting countryData = new CountryConfigSetting(countrySettings[countryKey]);
            if (countryData.IsReplace)
            {
                converterSetting = new ReplaceConverterSetting(countryData.LeadingNumbersToReplace, countryData.ReplaceTo);
            }
            else
            {
                converterSetting = new AppendConverterSetting(countryData.AppendPrefix);
            }

            return converterSetting;
        }

        private string FindCountryNameUsingCurrentCulture()
        {
            string currentCulture = cultureInfoLoader.CurrentCulture;
            log.DebugFormat("Current culture name = [{0}]", currentCulture);
            if (currentCulture == null)
            {
                log.Warn("Null culture name parameter");
                return string.Empty;
            }
            // Example: "en" splits into one part and gives the empty marker, while "de-DE" gives
            // "DE".
            string[] countrySplitted = currentCulture.Split('-');

            if (countrySplitted.Length < 2)
            {
                log.DebugFormat("Cannot load country from culture = [{0}]", currentCulture);
                return string.Empty; // marker value
            }
            // A four-letter script part is passed over, so "sr-Latn-RS" gives "RS" and
            // "ca-ES-valencia" still "ES"; upper-cased to match the keys.
            string countryName = countrySplitted[countrySplitted.Length > 2 && countrySplitted[1].Length == 4 ? 2 : 1].Trim().ToUpperInvariant();


            log.DebugFormat("Country name = [{0}]", countryName);
            return countryName;
        }

        /// <summary>
        /// The loader can be swapped at run time; the next Load reads the culture from the new
        /// loader.
        /// </summary>
        public ICultureInfoLoader CultureInfoLoader
        {
            get { return cultureInfoLoader; }
            set { cultureInfoLoader = value; }
        }
    }
}
