/*
 * Builds sync objects from one of two embedded Windsor XML configurations, chosen by the fake-mode
 * flag given at construction. Each GetObject call creates a new container, resolves one object by
 * type or by component key, and disposes the container before returning. Objects from separate
 * calls therefore never share a container.
 */
using System.Diagnostics.CodeAnalysis;
using Castle.Core.Resource;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;

namespace Zalvelor.GuiComponents
{
    public class SyncControllerFactory : ISyncControllerFactory
    {
        #region Constants

        private const string ProductionConfigResourceName = "assembly://Zalvelor.GuiComponents/IoC/Config/Sync/ProductConfiguration.config";
        private const string FakeConfigResourceName = "assembly://Zalvelor.GuiComponents/IoC/Config/Sync/FakeConfiguration.config";

        public const string OutlookSpecificName = "OutlookSpecific";

        #endregion

        private readonly bool isInFakeMode;

        public SyncControllerFactory(bool isInFakeMode)
        {
            this.isInFakeMode = isInFakeMode;
        }

        public bool IsInFakeMode
        {
            get { return isInFakeMode; }
        }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public T GetObject<T>(string key)
        {
            string resourceName = IsInFakeMode ? FakeConfigResourceName : ProductionConfigResourceName;
            using (
                IWindsorContainer windsorContainer =
                    new WindsorContainer(new XmlInterpreter(new AssemblyResource(resourceName))))
            {
                // A null or empty key resolves by type alone; any other key names the component to
                // resolve.
                return string.IsNullOrEmpty(key) ? windsorContainer.Resolve<T>() : windsorContainer.Resolve<T>(key);
            }
        }
    }
}
