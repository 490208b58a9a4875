/*
 * Exposes a single read-write flag for whether auto start is enabled.
 */
namespace Zalvelor.GuiComponents
{
    public interface IAutoStart
    {
        bool Enabled { get; set; }
    }
}
