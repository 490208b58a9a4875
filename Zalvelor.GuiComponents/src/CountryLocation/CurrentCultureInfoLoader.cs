/*
 * Reports the name of the current culture, such as "en-US", for the country lookup, and returns an
 * empty string after logging an error when no culture is available.
 */
using System.Globalization;
using System.Reflection;
using log4net;

namespace Zalvelor.GuiComponents.CountryLocation
{
    public class CurrentCultureInfoLoader : ICultureInfoLoader
    {
        ///<summary> 
        /// Logger. 
        /// </summary> 
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public string CurrentCulture
        {
            get
            {
                CultureInfo currentCulture = CultureInfo.CurrentCulture;
                if (currentCulture == null)
                {
                    log.Error("Current culture is null.");
                    return string.Empty;
                }

                return CultureInfo.CurrentCulture.Name;
            }
        }
    }
}
