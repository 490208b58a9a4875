/*
 * Extends the view base with a settable controller of type T.
 */
namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IViewBasedGeneric<T> : IViewBase
    {
        T Controller { get; set; }
    }
}
