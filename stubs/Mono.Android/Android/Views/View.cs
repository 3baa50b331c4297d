// Stands in for Mono.Android's Android.Views.View: a view's state (id, size, padding, background, visibility, parent) kept in plain properties.
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        private int left;
        private int top;
        private int right;
        private int bottom;
        private IOnTouchListener touchListener;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Resources Resources => Context.Resources;

        public int Id { get; set; } = NoId;

        public IViewParent Parent { get; internal set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public ViewStates Visibility { get; set; } = ViewStates.Visible;

        public bool Clickable { get; set; }

        public Drawable Background { get; set; }

        public TextAlignment TextAlignment { get; set; } = TextAlignment.Gravity;

        public bool ClipToOutline { get; set; }

        public float Elevation { get; set; }

        public ViewOutlineProvider OutlineProvider { get; set; } = ViewOutlineProvider.Background;

        public StatusBarVisibility SystemUiVisibility { get; set; }

        public int MinimumHeight { get; private set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public int Width => right - left;

        public int Height => bottom - top;

        public void SetBackground(Drawable background)
        {
            Background = background;
        }

        public virtual void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetMinimumHeight(int minHeight)
        {
            MinimumHeight = minHeight;
        }

        /// <summary>
        /// The listener is only stored. Nothing here calls it, whereas Android hands each touch to
        /// it before OnTouchEvent.
        /// </summary>
        public void SetOnTouchListener(IOnTouchListener l)
        {
            touchListener = l;
        }

        public View FindViewById(int id)
        {
            return id == NoId ? null : FindViewTraversal(id);
        }

        public T FindViewById<T>(int id)
            where T : View
        {
            return FindViewById(id) as T;
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        /// <summary>
        /// Places the view: a new size raises OnSizeChanged, then OnLayout runs, as on Android.
        /// </summary>
        public void Layout(int l, int t, int r, int b)
        {
            int oldWidth = Width;
            int oldHeight = Height;
            bool changed = l != left || t != top || r != right || b != bottom;
            left = l;
            top = t;
            right = r;
            bottom = b;

            if (Width != oldWidth || Height != oldHeight)
            {
                OnSizeChanged(Width, Height, oldWidth, oldHeight);
            }

            // OnLayout runs on every call here, even when the bounds are unchanged. Android skips
            // it unless the bounds changed or a layout was requested.
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        /// <summary>
        /// Nothing is drawn here: there is no screen behind the canvas.
        /// </summary>
        public virtual void Draw(Canvas canvas)
        {
        }

        /// <summary>
        /// Does nothing here, while on Android it schedules the view to be drawn again.
        /// </summary>
        public void Invalidate()
        {
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return Clickable;
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }
}
