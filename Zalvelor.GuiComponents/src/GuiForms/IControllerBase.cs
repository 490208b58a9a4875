/*
 * Generic controller contract that exposes its typed view and an Init step.
 */
namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IControllerBase<T> where T: IViewBase
    {
        T View { get; }
        void Init();
    }
}
