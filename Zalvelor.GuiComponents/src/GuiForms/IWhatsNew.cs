/*
 * View that reports whether the user wants it shown again next time.
 */
namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IWhatsNew : IViewBase
    {
        bool ShowNextTime { get; }
    }
}
