// Stands in for Mono.Android's Android.App.Dialog: a window of its own over the activity; showing it only marks it shown.
using Android.Content;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        private bool cancelable = true;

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
            Window.SetContentView(view);
        }

        public void SetCancelable(bool flag)
        {
            cancelable = flag;
        }

        public void Show()
        {
            IsShowing = true;
        }

        public void Hide()
        {
            IsShowing = false;
        }
    }
}
