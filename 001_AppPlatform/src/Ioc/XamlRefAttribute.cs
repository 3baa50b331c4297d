using System;

namespace App.Platform.Ioc
{
    /// <summary>
    /// Names the embedded style dictionary a page uses when it is not the page's own type name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class XamlRefAttribute : Attribute
    {
        public XamlRefAttribute(string xamlName)
        {
            XamlName = xamlName;
        }

        public string XamlName { get; }
    }
}
