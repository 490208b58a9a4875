/*
 * Looks up sync objects by string key and reports whether the factory runs in fake mode.
 */
using System.Diagnostics.CodeAnalysis;

namespace Zalvelor.GuiComponents
{
    public interface ISyncControllerFactory
    {
        bool IsInFakeMode { get; }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        T GetObject<T>(string key);
    }
}
