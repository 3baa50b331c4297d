/*
 * Checks for a named resource in a given assembly and asynchronously turns it into a string.
 */
using System.Reflection;
using System.Threading.Tasks;

namespace App.Platform.Forms.Resources
{
    public interface IResourceMaterializer
    {
        bool ContainsResource(string resourceName, Assembly assembly);
        Task<string> MaterializeResourceAsync(string resourceName, Assembly assembly);
    }
}
