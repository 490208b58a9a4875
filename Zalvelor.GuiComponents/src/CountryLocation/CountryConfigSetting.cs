/*
 * Parses one comma-separated country converter setting into either an append-prefix rule or a
 * replace-leading-digits rule, or builds one directly from given values. The string constructor
 * picks the form from the first field and fills the matching fields through LoadAppendSettings or
 * LoadReplaceSettings. Malformed input goes to RaiseException, which throws. The read-only
 * properties then expose the result.
 */
using System;
using System.Reflection;
using log4net;
using Zalvelor.Controller;
using Zalvelor.Globals;

namespace Zalvelor.GuiComponents.CountryLocation
{
    public class CountryConfigSetting
    {        
        private bool isReplace;
        private string appendPrefix;
        private string leadingNumbersToReplace;
        private string replaceTo;
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        public CountryConfigSetting(bool isReplace, string appendPrefix, string leadingNumbersToReplace, string replaceTo)
        {
            this.isReplace = isReplace;
            this.appendPrefix = appendPrefix;
            this.leadingNumbersToReplace = leadingNumbersToReplace;
            this.replaceTo = replaceTo;
        }

        /// <summary>
        /// Example: "A, 9" sets AppendPrefix to "9" and leaves IsReplace false, while "R, 00, 1"
        /// sets IsReplace true, LeadingNumbersToReplace to "00" and ReplaceTo to "1". Any first
        /// field other than A, in any letter case, selects the replace form.
        /// </summary>
        public CountryConfigSetting(string countrySetting)
        {                        
            // RaiseException always throws, so a null string never reaches Split.
            if (countrySetting == null)
            {
                RaiseException(countrySetting);
            }
            string[] parts = countrySetting.Split(',');
            // With fewer than two parts neither form has a value to read.
            if (parts.Length < 2)
            {
                RaiseException(countrySetting);
            }

            if (parts[0].Trim().Equals("A", StringComparison.OrdinalIgnoreCase))
            {
                LoadAppendSettings(parts);
            }
            else
            {
                LoadReplaceSettings(countrySetting, parts);
            }
            
        }

        private void LoadReplaceSettings(string countrySetting, string[] parts)
        {
            if ( parts.Length != 3)
            {
                // Configuration string must contain three parts
                RaiseException(countrySetting);
            }
            isReplace = true;
            leadingNumbersToReplace = parts[1].Trim();
            replaceTo = parts[2].Trim();
        }

        private void LoadAppendSettings(String[] parts)
        {
            // Fields after the second are ignored here, and isReplace stays false, so the replace
            // fields remain null.
            appendPrefix = parts[1].Trim();
        }

        public string ReplaceTo
        {
            get { return replaceTo; }
        }

        public string LeadingNumbersToReplace
        {
            get { return leadingNumbersToReplace; }
        }

        public string AppendPrefix
        {
            get { return appendPrefix; }
        }

        public bool IsReplace
        {
            get { return isReplace; }
        }

        /// <summary>
        /// The raw string goes only to the log; the thrown message is generic and does not include
        /// the setting text.
        /// </summary>
        private static void RaiseException(String countrySetting)
        {
            log.ErrorFormat("Can not load country converter setting from string: {0}", countrySetting);
            throw new ZalvelorApplicationException("Error during loading country converter settigns. Check configuration settings.");
        }
    }
}
