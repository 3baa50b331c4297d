/*
 * Static gateway that forwards every call to the single resolver stored by SetResolver.
 */
using System;
using System.Collections.Generic;

namespace App.Platform.Ioc
{
    /// <summary>
    /// Static access to the application's resolver, set once the container is built.
    /// </summary>
    public static class Resolver
    {
        /// <summary>
        /// Shared by the whole process; a later SetResolver replaces it.
        /// </summary>
        private static IResolver _resolver;

        public static void SetResolver(IResolver resolver)
        {
            _resolver = resolver;
        }

        public static void ResetResolver()
        {
            _resolver = null;
        }

        /// <summary>
        /// Every member dereferences _resolver, so calls made before SetResolver or after
        /// ResetResolver throw NullReferenceException.
        /// </summary>
        public static T Resolve<T>() where T : class => _resolver.Resolve<T>();

        public static object Resolve(Type type) => _resolver.Resolve(type);

        public static IEnumerable<T> ResolveAll<T>() where T : class => _resolver.ResolveAll<T>();

        public static bool IsRegistered<T>() where T : class => _resolver.IsRegistered<T>();
    }
}
