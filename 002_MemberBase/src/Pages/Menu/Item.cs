/*
 * Base for menu entries: tap command, title, image and style class, plus a selection flag whose
 * setter notifies bindings through SetField.
 */
using System.Windows.Input;
using Xamarin.Forms;
using App.Platform.ViewModels;

namespace Member.Base.Pages.Menu
{
    public abstract class Item : ExtendedBindableObject
    {
        public ICommand Command { get; set; }
        public string Title { get; set; }
        public string Image { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set => SetField(ref _isSelected, value);
        }

        public string StyleClass { get; set; }

        public override string ToString()
        {
            return Title;
        }
    }
}
