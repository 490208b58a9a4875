using Zalvelor.Controller;

namespace Zalvelor.Enablers
{
    /// <summary>
    /// Puts a fixed prefix (e.g. a country code) in front of each number not yet in international form.
    /// </summary>
    public class ConverterAppendPrefix : INumberConverter
    {
        private readonly string prefix;

        public ConverterAppendPrefix(string prefix)
        {
            this.prefix = prefix;
        }

        public bool RunBeforeNormalization
        {
            get { return false; }
        }

        public string Convert(string sourceNumber)
        {
            return sourceNumber.StartsWith("+") ? sourceNumber : prefix + sourceNumber;
        }
    }
}
