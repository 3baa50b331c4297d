/*
 * Container registration that adds nothing of its own and defers entirely to the base platform
 * registrator.
 */
using App.Platform.Ioc.SimpleDI;

namespace Member.Base.Android.Services
{
    public class DependencyRegistrator : global::App.Platform.Droid.Services.DependencyRegistrator
    {
        public override void RegisterTypes(SimpleContainer builder)
        {
            base.RegisterTypes(builder);
        }
    }
}
