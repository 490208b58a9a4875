using Zalvelor.Controller;

namespace Zalvelor.Enablers
{
    /// <summary>
    /// Cuts an extension ("x12", "ext. 12", "#12") off the raw number, before normalization drops the marks.
    /// </summary>
    public class ConverterRemoveExtension : INumberConverter
    {
        private static readonly char[] extensionMarks = { '#', 'x', 'X' };

        public bool RunBeforeNormalization
        {
            get { return true; }
        }

        public string Convert(string sourceNumber)
        {
            var index = sourceNumber.IndexOfAny(extensionMarks);
            return index < 0 ? sourceNumber : sourceNumber.Substring(0, index);
        }
    }
}
