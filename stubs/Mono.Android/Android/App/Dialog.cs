// Stands in for Mono.Android's Android.App.Dialog: a window of its own over the activity; showing it only marks it shown.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        private static readonly List<Dialog> showing = new List<Dialog>();
        private bool cancelable = true;
        private View content;

        /// <summary>
        /// The dialogs on the screen, the last on top; the device's screen shows them.
        /// </summary>
        public static IReadOnlyList<Dialog> Showing => showing;

        public View ContentView => content;

        public bool Cancelable => cancelable;

        public Dialog(Context context, int themeResId)
        {
            Window = new Window(context);
            // Dialog themes dim what lies behind the dialog.
            Window.AddFlags(WindowManagerFlags.DimBehind);
        }

        public Window Window { get; }

        public bool IsShowing { get; private set; }

        public bool RequestWindowFeature(int featureId)
        {
            return Window.RequestFeature(featureId);
        }

        public void SetContentView(View view)
        {
            content = view;
            Window.SetContentView(view);
        }

        public void SetCancelable(bool flag)
        {
            cancelable = flag;
        }

        public void Show()
        {
            IsShowing = true;
            showing.Remove(this);
            showing.Add(this);
        }

        public void Hide()
        {
            IsShowing = false;
            showing.Remove(this);
        }
    }
}
