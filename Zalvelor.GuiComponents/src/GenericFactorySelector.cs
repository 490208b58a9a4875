using System.Reflection;
using Castle.Facilities.TypedFactory;

namespace Zalvelor.GuiComponents
{
    /// <summary>
    /// Lets IGenericFactory.Create&lt;T&gt;(name) resolve the component registered under that name;
    /// Create&lt;T&gt;() resolves by type.
    /// </summary>
    public class GenericFactorySelector : DefaultTypedFactoryComponentSelector
    {
        protected override string GetComponentName(MethodInfo method, object[] arguments)
        {
            if (method.Name == "Create" && arguments.Length == 1 && arguments[0] is string)
            {
                return (string)arguments[0];
            }
            return base.GetComponentName(method, arguments);
        }
    }
}
