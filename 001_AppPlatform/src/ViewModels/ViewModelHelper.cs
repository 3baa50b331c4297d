namespace App.Platform.ViewModels
{
    public static class ViewModelHelper
    {
        /// <summary>
        /// Returns the object itself when it is a T, the model of an ElementViewModel when that is
        /// a T, and null otherwise.
        /// </summary>
        public static T GetModelFromObject<T>(this object item) where T : class
        {
            return item as T ?? (item as ElementViewModel)?.Model as T;
        }
    }
}
