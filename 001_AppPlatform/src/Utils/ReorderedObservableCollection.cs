using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace App.Platform.Utils
{
    /// <summary>
    /// Observable collection that is brought in line with a new list by moves and inserts
    /// (see ObservableExtensions.UpdateCollection).
    /// </summary>
    public class ReorderedObservableCollection<T> : ObservableCollection<T>
    {
        public ReorderedObservableCollection()
        {
        }

        public ReorderedObservableCollection(IEnumerable<T> collection) : base(collection)
        {
        }
    }
}
