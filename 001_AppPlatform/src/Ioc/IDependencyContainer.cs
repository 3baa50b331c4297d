/*
 * Declares a fluent registration API for an IoC container: each Register method returns the
 * container so calls can be chained, and GetResolver hands out lookups.
 */
using System;

namespace App.Platform.Ioc
{
    public interface IDependencyContainer
    {
        IResolver GetResolver();

        IDependencyContainer Register(Type type);

        IDependencyContainer Register<T>(T instance) where T : class;

        /// <summary>
        /// The generic constraints require TImpl to be a class that is assignable to T.
        /// </summary>
        IDependencyContainer Register<T, TImpl>() where T : class where TImpl : class, T;

        IDependencyContainer Register(Type type, Type impl);

        /// <summary>
        /// The RegisterSingle overloads mirror the Register ones, by type, by instance or by type
        /// pair.
        /// </summary>
        IDependencyContainer RegisterSingle(Type type);

        IDependencyContainer RegisterSingle<T>(T instance) where T : class;

        IDependencyContainer RegisterSingle<T, TImpl>() where T : class where TImpl : class, T;

        IDependencyContainer RegisterSingle(Type type, Type impl);

        IDependencyContainer RegisterCollection<T, TImpl>() where T : class where TImpl : class, T;
    }
}
