/*
 * Converts one number string; the flag orders it relative to normalization.
 */
namespace Zalvelor.Controller
{
    public interface INumberConverter
    {
        string Convert(string sourceNumber);
        bool RunBeforeNormalization { get; }
    }
}
