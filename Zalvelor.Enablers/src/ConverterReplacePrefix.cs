/*
 * Rewrites a number whose start matches a configured prefix by swapping that prefix for a
 * replacement. A number without the prefix is returned unchanged.
 */
using Zalvelor.Controller;

namespace Zalvelor.Enablers
{
    public class ConverterReplacePrefix : INumberConverter
    {
        private const bool runBeforeNormalization = false;

        public bool RunBeforeNormalization
        {
            get { return runBeforeNormalization; }
        }

        public string LeadingNumbersToReplace;

        public string ReplaceTo;

        public ConverterReplacePrefix(string aLeadingNumbersToReplace, string aReplaceTo)
        {
            LeadingNumbersToReplace = aLeadingNumbersToReplace;
            ReplaceTo = aReplaceTo;
        }

        public string Convert(string sourceNumber)
        {
            if (!sourceNumber.StartsWith(LeadingNumbersToReplace))
            {
                return sourceNumber;
            }

            // Example: with prefix "00" and replacement "+", "0044123" keeps "44123" after the
            // prefix and becomes "+44123".
            return ReplaceTo + sourceNumber.Substring(LeadingNumbersToReplace.Length);
        }
    }
}
