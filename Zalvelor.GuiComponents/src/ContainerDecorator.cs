/*
 * Wraps a Castle Windsor container and passes Resolve and Release straight through to it. Disposal
 * follows the standard dispose pattern, so the container is disposed at most once.
 */
#region

using System;
using System.Diagnostics.CodeAnalysis;
using Castle.Windsor;

#endregion

namespace Zalvelor.GuiComponents
{
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	public class ContainerDecorator : IContainerDecorator, IDisposable
	{
		private readonly IWindsorContainer container;
		private bool disposed;

		public ContainerDecorator(IWindsorContainer container)
		{
			this.container = container;
		}

		public IWindsorContainer Container
		{
			get { return container; }
		}

		[SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
		public T Resolve<T>()
		{
			return container.Resolve<T>();
		}

		[SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
		public T Resolve<T>(string key)
		{
			return container.Resolve<T>(key);
		}

		public void Release(object instance)
		{
			container.Release(instance);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The disposed flag makes every call after the first a no-op. From the finalizer disposing
		/// is false, so the container, a managed object, is left alone there.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposed) 
				return;

			if (disposing)
			{
				container.Dispose();
			}

			disposed = true;
		}

		~ContainerDecorator()
		{
			Dispose(false);
		}
	}
}
