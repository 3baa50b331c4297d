/*
 * Holds the settings of one selectable entry: its items, how their names and labels are made, and
 * which items are selected. SelectedValues keeps the choice. SelectedValue reads its first item or
 * replaces it with one item or none, and OnChangeSelectedValues toggles an item in or out. The
 * generic subclass takes typed delegates and lists through write-only setters and wraps them in
 * the object-based members of the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Member.Base.Views.BottomToolbars
{
    public class RollerEntryItem
    {
        public int SortPosition { get; set; }
        public string Title { get; set; }

        public List<object> ItemsSource { get; set; }
        public Func<object, string> NameSelector { get; set; }
        public Func<List<object>, string> NamesSelector { get; set; }
        public string NameSelectorBinding { get; set; }

        public Func<object, string> LabelSelector { get; set; }
        public Action<List<object>> UpdateAction { get; set; }

        public List<object> SelectedValues { get; private set; } = new List<object>();

        public object SelectedValue
        {
            get => SelectedValues.FirstOrDefault();
            // Setting null clears the selection instead of storing a null item; any other value
            // replaces all earlier selections with that one.
            set => SelectedValues = value != null ? new List<object> { value } : new List<object>();
        }

        public System.Windows.Input.ICommand Command { get; set; }
        public LayoutOptions? LayoutOptions { get; set; }

        public bool IsBoolValue { get; set; }
        public bool IsMultiSelection { get; set; }

        public double Width { get; set; } = -1;
        public Func<Xamarin.Forms.View> ItemHeaderLayout { get; set; }
        public Action HeaderLayoutUpdateRequested { get; set; }
        public Func<Xamarin.Forms.View, Xamarin.Forms.View> ItemLayout { get; set; }

        /// <summary>
        /// Toggles obj, so calling this twice with the same item leaves the selection as it was;
        /// Contains and Remove go by Equals, and Remove drops only the first equal entry.
        /// </summary>
        public void OnChangeSelectedValues(object obj)
        {
            if (SelectedValues.Contains(obj))
            {
                SelectedValues.Remove(obj);
            }
            else
            {
                SelectedValues.Add(obj);
            }
        }
    }

    public sealed class RollerEntryItem<T> : RollerEntryItem where T : class
    {
        /// <summary>
        /// Each setter wraps the typed delegate; an item that is not a T reaches it as null through
        /// the as cast.
        /// </summary>
        public Func<T, string> SetLabelSelector { set => LabelSelector = v => value(v as T); }
        /// <summary>
        /// A null list gives an empty ItemsSource; otherwise the items are copied into a new list.
        /// </summary>
        public List<T> SetItemsSource { set => ItemsSource = new List<object>(value ?? Enumerable.Empty<object>()); }
        /// <summary>
        /// The object list is copied item by item into a new List&lt;T&gt; before the action runs,
        /// with non-T items as null.
        /// </summary>
        public Action<List<T>> SetUpadateAction { set => UpdateAction = v => { var list = new List<T>(); foreach (var i in v) list.Add(i as T); value(list); }; }
        public Func<T, string> SetNameSelector { set => NameSelector = v => value(v as T); }
        public Func<List<object>, string> SetNamesSelector { set => NamesSelector = value; }
    }
}
