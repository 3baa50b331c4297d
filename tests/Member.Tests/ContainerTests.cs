/*
 * Checks how the simple dependency container resolves registrations. The first test autoregisters
 * implementations and expects the app's SQLite storage to replace the platform's, built as a
 * single instance. The second stacks collection, plain and singleton registrations of the logging
 * types and checks which one wins and what the collection keeps.
 */
using System.Linq;
using App.Platform.Ioc;
using App.Platform.Ioc.SimpleDI;
using App.Platform.Providers;
using App.Platform.Services.DatabaseService;
using App.Platform.Services.LoggingService;
using Member.Base.Services.DatabaseService;
using Xunit;
using AppDomain = App.Platform.Forms.AppDomain;

namespace Member.Tests
{
    [Collection("App")]
    public class ContainerTests
    {
        [Fact]
        public void TheAppsProvidedSingletonReplacesThePlatformsAndIsBuiltOnce()
        {
            var container = new SimpleContainer { AppDomain = new AppDomain() };
            container.RegisterSingle(container.AppDomain);
            Resolver.SetResolver(container.GetResolver());

            container.AutoregisterImplementations();

            var storage = container.Resolve<ISqliteStorage>();
            Assert.IsType<BaseSqliteStorage>(storage);
            // Getting the same instance on a second resolve shows the storage is registered as a
            // singleton and built once.
            Assert.Same(storage, container.Resolve<ISqliteStorage>());
        }

        [Fact]
        public void LaterRegistrationWinsAndCollectionsKeepEveryImplementation()
        {
            var container = new SimpleContainer();
            container.RegisterCollection<ILoggingService, AppCenterLoggingService>();
            container.RegisterCollection<ILoggingService, DebugLoggingService>();
            container.Register<ILoggingServiceProvider, LoggingServiceProvider>();
            // The singleton registration comes after the plain one for the same interface, and the
            // Assert.Same below shows that the later one is what resolves.
            container.RegisterSingle<ILoggingServiceProvider, LoggingServiceProvider>();

            var provider = container.Resolve<ILoggingServiceProvider>();
            provider.Debug("first entry");

            Assert.Same(provider, container.Resolve<ILoggingServiceProvider>());
            // Both collection registrations are kept, so resolving all gives two services rather
            // than the later one alone.
            Assert.Equal(2, container.ResolveAll<ILoggingService>().Count());
            // The entry logged through the resolved provider turns up in its backup, so the
            // provider keeps a log that it can read back.
            Assert.Contains("first entry", provider.GetLogsBackup());
        }
    }
}
