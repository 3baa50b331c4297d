// Stands in for Mono.Android's Java.Interop.ExportAttribute: names a method that Java (and test tooling) calls by that name.
using System;

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
