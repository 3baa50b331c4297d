/*
 * Image behavior that only holds a Source string; it adds no attach or detach logic.
 */
using Xamarin.Forms;

namespace App.Platform.Forms.Behaviors {
    public class LocalImageBehavior : Behavior<Image> {
        public string Source { get; set; }
    }
}
