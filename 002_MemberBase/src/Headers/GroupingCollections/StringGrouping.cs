/*
 * Observable collection of items under a Name, copied in enumeration order, used as a named group.
 */
using System.Collections.Generic;

namespace Member.Base.Headers.GroupingCollections
{
    public class StringGrouping<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        #region public string Name

        public string Name { get; set; }

        #endregion

        #region constructor

        public StringGrouping(string name, IEnumerable<T> items) : base()
        {
            Name = name;

            foreach (var occurrence in items)
            {
                Add(occurrence);
            }
        }
        #endregion

        public string GroupShortNameBinding
        {
            get
            {
                // Returns the first character of Name, e.g. "Legs" gives "L"; Name must be
                // non-empty.
                return Name.Substring(0, 1);
            }
        }

    }
}
