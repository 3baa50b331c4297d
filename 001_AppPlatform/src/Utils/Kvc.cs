namespace App.Platform.Utils
{
    /// <summary>
    /// Reads a property by name, for code that handles items of several model types alike.
    /// </summary>
    public static class Kvc
    {
        /// <summary>
        /// The value of the object's public property of that name; null when the object is null or
        /// has no such property.
        /// </summary>
        public static object GetPropertyValue(object obj, string propertyName)
        {
            return obj?.GetType().GetProperty(propertyName)?.GetValue(obj);
        }
    }
}
