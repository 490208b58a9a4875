namespace Zalvelor.GuiComponents {
    /// <summary>
    /// Represents a command that is sent between controls to indicate that
    /// a control content has changed.
    /// </summary>
    public class ControlChangedCommand {
    }
}
