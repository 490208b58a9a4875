/*
 * Declares RunWatching, which ScheduleRunner runs on its own thread when scheduled import is
 * enabled.
 */
namespace Zalvelor.GuiComponents
{
    public interface IScheduleExecutor
    {
        void RunWatching();
    }
}
