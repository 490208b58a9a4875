/*
 * Wraps a Castle Windsor container with resolving by type or key, release and disposal.
 */
using System;
using Castle.Windsor;

namespace Zalvelor.GuiComponents
{
    public interface IContainerDecorator : IDisposable
    {
        T Resolve<T>();
        T Resolve<T>(string key);
        void Release(object instance);
        IWindsorContainer Container { get; }
    }
}
