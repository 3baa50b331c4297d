using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace App.Platform.ViewModels
{
    /// <summary>
    /// Bindable base for view models whose properties notify through SetField.
    /// </summary>
    public class ExtendedBindableObject : BindableObject
    {
        /// <summary>
        /// Stores the value and raises PropertyChanged; returns false, and raises nothing, when the
        /// value is equal to the one already held.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
