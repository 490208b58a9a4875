/*
 * Factory that creates instances by type, optionally by name, and takes them back through Release
 * when the caller is done.
 */
using System.Diagnostics.CodeAnalysis;

namespace Zalvelor.GuiComponents
{
    public interface IGenericFactory
    {
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        T Create<T>();
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        T Create<T>(string name);
        void Release(object instance);
    }
}
