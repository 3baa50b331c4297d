using System;

namespace App.Platform.Ioc
{
    /// <summary>
    /// Marks a class that AutoregisterImplementations registers for the given service type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ProvidesAttribute : Attribute
    {
        public ProvidesAttribute(Type service)
        {
            Service = service;
        }

        public Type Service { get; }

        public bool Singleton { get; set; }
    }
}
