/*
 * Observable collection of items tagged with a Date, used as a group whose header shows that day;
 * the constructor copies items in enumeration order.
 */
using System;
using System.Collections.Generic;

namespace Member.Base.Headers.GroupingCollections
{
    public class Day<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        #region public DateTime Date

        public DateTime Date { get; set; }

        #endregion

        #region constructor

        public Day(DateTime date, IEnumerable<T> items) : base()
        {
            Date = date;

            foreach (var occurrence in items)
            {
                this.Add(occurrence);
            }
        }
        #endregion

    }
}
