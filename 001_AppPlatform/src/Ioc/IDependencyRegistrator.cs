/*
 * Gives a module a SimpleContainer in which to register or update types.
 */
using App.Platform.Ioc.SimpleDI;

namespace App.Platform.Ioc
{
    public interface IDependencyRegistrator
    {
        void RegisterTypes(SimpleContainer builder);

        void UpdateTypes(SimpleContainer builder);
    }
}
