/*
 * Brings a ReorderedObservableCollection in line with a new list through in-place inserts, moves
 * and removals, so observers see step-by-step changes instead of a reset. A null or empty list
 * simply clears it.
 */
using System.Collections.Generic;
using App.Platform.Utils;

namespace App.Platform.Extensions {
    public static class ObservableExtensions {
        public static void UpdateCollection<T>(this ReorderedObservableCollection<T> collection,  IList<T> newCollection) {
            if(newCollection == null || newCollection.Count == 0) {
                collection.Clear();
                return;
            }

            var i = 0; 

            // Each pass makes slot i hold item. A missing item is inserted, an item found later is
            // moved up, and a match only at an earlier slot (a duplicate) gets another copy
            // inserted. Example: [a,b,c] to [b,a] moves b from 1 to 0, leaves a at 1, then removes
            // c.
            foreach(var item in newCollection) {
                if(collection.Count > i) {
                    var index = collection.IndexOf(item);

                    if(index < 0)
                        collection.Insert(i, item);
                    else if (index > i)
                        collection.Move(index, i);
                    else if (!EqualityComparer<T>.Default.Equals(collection[i], item))
                        collection.Insert(i, item);
                }
                else
                   collection.Add(item);

                i++;
            }

            // After the loop i equals the new list's length, so this trims every leftover item
            // past it.
            while (collection.Count > newCollection.Count)
                collection.RemoveAt(i);
        }
    }
}
