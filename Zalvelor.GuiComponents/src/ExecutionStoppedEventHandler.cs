/*
 * Declares a parameterless callback signature for announcing that execution has stopped.
 */
namespace Zalvelor.GuiComponents
{
    public delegate void ExecutionStoppedEventHandler();
}
