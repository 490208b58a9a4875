/*
 * Builds and configures the Castle Windsor container for the GUI layer and returns it wrapped in a
 * ContainerDecorator. InitContainer loads the base XML configuration from an embedded assembly
 * resource, adds the array resolver and the typed-factory facility, and registers the given
 * RuntimeSettings instance. It then calls the registration helpers, which scan this assembly for
 * controllers, wizard pages and source specifics and add explicit registrations for helpers, forms
 * and services. The fake-mode flag in RuntimeSettings decides which DRM helper is registered and
 * which mode the sync controller factory gets.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using Castle.Core;
using Castle.Core.Resource;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;
using Zalvelor.Enablers.Gmail;
using Zalvelor.GuiComponents.CountryLocation;
using Zalvelor.GuiComponents.Drm;
using Zalvelor.GuiComponents.GuiForms;
using Zalvelor.GuiComponents.GuiForms.OAuthCodeProvider;
using Zalvelor.GuiComponents.Helpers;
using Zalvelor.GuiComponents.SyncHelpers;

namespace Zalvelor.GuiComponents
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public static class WindsorHelper
    {
        public static IContainerDecorator InitContainer(RuntimeSettings runtimeSettings)
        {
            //IoC container initialization
            IWindsorContainer container = new WindsorContainer(new XmlInterpreter(new AssemblyResource("assembly://Zalvelor.GuiComponents/IoC/Config/GuiCommonConfiguration.config")));
            IKernel kernel = container.Kernel;
            // With ArrayResolver, a constructor parameter typed as an array of a service receives
            // every registered implementation of that service.
            kernel.Resolver.AddSubResolver(new ArrayResolver(kernel));

            // Facilities Config
            container.AddFacility<TypedFactoryFacility>()
                .Register(Component.For<IGenericFactory>().AsFactory(),
                          Component.For<ITypedFactoryComponentSelector>().ImplementedBy<GenericFactorySelector>());

            //Registration of items based on current operating mode
            container.Register(Component.For<RuntimeSettings>().Instance(runtimeSettings));
            
            RegisterHelpersAndOtherTypes(container);
            RegisterFakeOrRealServices(container, runtimeSettings.IsInFakeMode);
            RegisterFormsAndControllers(container);
            RegisterWizardControls(container);
            RegisterSourceSpecifics(container);
            return new ContainerDecorator(container);
        }

        private static void RegisterWizardControls(IWindsorContainer container)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            // Each concrete IBaseWizardPage in this assembly is registered as transient under
            // IBaseWizardPage itself, so every request creates a new page.
            container.Register(Classes.FromAssembly(assembly)
                                   .BasedOn<IBaseWizardPage>()
                                   .WithService.Base()
                                   .Configure(c => c.LifeStyle.Is(LifestyleType.Transient))
                                   .Unless(c => new[] { typeof(BaseWizardPage).TypeHandle, typeof(UserNamePassword).TypeHandle }.Contains(c.TypeHandle)));
        }

        private static void RegisterHelpersAndOtherTypes(IWindsorContainer container)
        {
            // None of these set a lifestyle, so Windsor's default singleton applies and each of
            // these services resolves to one shared object. The names on some of them also allow
            // lookup by name.
            container.Register(Component.For<IGuiHelper>().ImplementedBy<GuiHelper>())
                .Register(Component.For<IShellHelper>().ImplementedBy<ShellHelper>())
                .Register(Component.For<ISettingsHelper>().ImplementedBy<SettingsHelper>().Named("SettingsHelper"))
                .Register(Component.For<IRegistryKeyDrmHelper>().ImplementedBy<RegistryKeyDrmHelper>().Named("RegistryKeyDrmHelper"))
                .Register(Component.For<ContainerDecorator>().ImplementedBy<ContainerDecorator>())
                .Register(Component.For<ICountryConverterLoader>().ImplementedBy<CountryConverterLoader>().Named("CountryConverterLoader"))
                .Register(Component.For<ICultureInfoLoader>().ImplementedBy<CurrentCultureInfoLoader>())
                .Register(Component.For<IAutoStart>().ImplementedBy<AutoStartRegistry>())
                .Register(Component.For<IDrmComClientFrontEnd>().ImplementedBy<DrmComClientFrontEnd>());
        }

        private static void RegisterFakeOrRealServices(IWindsorContainer container, bool isInFakeMode)
        {
            // The factory is one pre-built instance that receives the fake-mode flag; SyncStarter
            // asks it for controllers by name.
            container.Register(Component.For<ISyncControllerFactory>().Instance(new SyncControllerFactory(isInFakeMode)));
            // Exactly one IDrmHelper is registered: FakeDrmHelper in fake mode, otherwise the
            // non-fake implementation.
            if (isInFakeMode)
            {
                container.Register(Component.For<IDrmHelper>().ImplementedBy<FakeDrmHelper>().Named("FakeDrmHelper"));
            }
            else
            {
                container.Register(Component.For<IDrmHelper>().ImplementedBy<DrmHelperFromSkype>().Named("SkypeDrmHelper"));
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private static void RegisterFormsAndControllers(IWindsorContainer container)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            // Every IControllerBase<> implementation in this assembly is registered transient
            // under each of its interfaces, so IMainFormController finds it whatever order the
            // runtime lists them in.
            container.Register(Classes.FromAssembly(assembly)
                                   .BasedOn(typeof(IControllerBase<>))
                                   .WithService.AllInterfaces()
                                   .Configure(c => c.LifeStyle.Is(LifestyleType.Transient)))

                .Register(Component.For<INewSourceWizardView>().ImplementedBy<NewSourceWizard>().LifeStyle.Transient)
                .Register(Component.For<IViewMainForm>().ImplementedBy<MainForm>().LifeStyle.Transient)
                .Register(Component.For<IViewScheduleForm>().ImplementedBy<ScheduleForm>().LifeStyle.Transient)
                .Register(Component.For<AboutBox>().ImplementedBy<AboutBox>().LifeStyle.Transient)
                .Register(Component.For<LicenseKey>().ImplementedBy<LicenseKey>().LifeStyle.Transient)
                .Register(Component.For<IWhatsNew>().ImplementedBy<WhatsNew>().LifeStyle.Transient)            
                .Register(Component.For<ISyncStarter>().ImplementedBy<SyncStarter>().LifeStyle.Transient)
                .Register(Component.For<IBackgroundJobController>().ImplementedBy<BackgroundJobController>().LifeStyle.Transient)
                .Register(Component.For<IOAuth2CodeProvider>().ImplementedBy<OAuthCodeProvider>().LifeStyle.Transient);
        }

        private static void RegisterSourceSpecifics(IWindsorContainer container)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            // A single SourceSpecificsContainer serves the whole application.
            container.Register(Component.For<ISourceSpecificsContainer>().ImplementedBy<SourceSpecificsContainer>().LifeStyle.Singleton);

            // Each BaseSourceSpecific subclass in this assembly is registered as a singleton under
            // the base type, so it is created once and then shared.
            container.Register(Classes.FromAssembly(assembly)
                                   .BasedOn<BaseSourceSpecific>()
                                   .WithService.Base()
                                   .Configure(c => c.LifeStyle.Is(LifestyleType.Singleton)));
        }
    }
}
