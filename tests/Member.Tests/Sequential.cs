using Xunit;

// The app's state is static (Resolver, Application.Current, Device.PlatformServices, the
// environment's APP_DATA_DIR), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
