/*
 * An element view model for one roller entry value. IsSelected raises change notifications through
 * SetField, so selection changes reach the view. Id, Name and Background are plain properties and
 * raise no notifications.
 */
using Xamarin.Forms;
using App.Platform.ViewModels;

namespace Member.Base.ViewModels.Views
{
    public class RollerEntryItemValueViewModel : ElementViewModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                SetField(ref _isSelected, value, nameof(IsSelected));
            }
        }

        public Color Background { get; set; }

        public RollerEntryItemValueViewModel(object model) : base(model)
        {
        }
    }
}
