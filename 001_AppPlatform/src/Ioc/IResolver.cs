/*
 * Looks up registered services by a generic or a Type argument, either singly or as all matches,
 * and checks registration.
 */
using System;
using System.Collections.Generic;

namespace App.Platform.Ioc
{
    public interface IResolver
    {
        T Resolve<T>() where T : class;

        object Resolve(Type type);

        IEnumerable<T> ResolveAll<T>() where T : class;

        IEnumerable<object> ResolveAll(Type type);

        bool IsRegistered(Type type);

        bool IsRegistered<T>() where T : class;
    }
}
