/*
 * A bindable cell for picking one of OptionItems. SelectedItem and Value raise change
 * notifications through SetField, and the callback runs only when SetField reports that
 * SelectedItem actually changed.
 */
using System;
using System.Collections.Generic;

namespace Member.Base.ViewModels.Cells
{
    public class SelectOptionCellViewModel : App.Platform.ViewModels.ExtendedBindableObject
    {
        private object _selectedItem;
        public object SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if(SetField(ref _selectedItem, value, nameof(SelectedItem)))
                    _callback?.Invoke(_selectedItem);
            }
        }

        public List<object> OptionItems { get; set; }

        public string Title { get; set; }
        
        private string _value;
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                SetField(ref _value, value, nameof(Value));
            }
        }

        private Action<object> _callback;

        public SelectOptionCellViewModel(object seledtedItem = null, Action<object> callback = null)
        {
            _callback = callback;
            // The field is set directly, so the initial selection raises no notification and does
            // not invoke the callback.
            _selectedItem = seledtedItem;
        }
    }
}
