/*
 * Control that can be in edit mode for a named connection of a fixed source type.
 */
namespace Zalvelor.GuiComponents
{
    public interface IEditableControl
    {
        bool IsEditMode { get; set; } 
        string ConnectionName { get; set; }
        SourceType ConnectionType { get; }
    }
}
