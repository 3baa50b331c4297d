// Stands in for Expandable's ExpandableView: a tap on the primary view shows or hides the secondary view built from its template.
using Xamarin.Forms;

namespace Expandable
{
    public class ExpandableView : StackLayout
    {
        private readonly TapGestureRecognizer _tapGesture;
        private View _primaryView;
        private View _secondaryView;
        private bool _isExpanded;

        public ExpandableView()
        {
            Spacing = 0;
            _tapGesture = new TapGestureRecognizer();
            _tapGesture.Tapped += (sender, e) =>
            {
                if (IsTouchToExpandEnabled)
                {
                    IsExpanded = !IsExpanded;
                }
            };
        }

        public bool IsTouchToExpandEnabled { get; set; } = true;

        public DataTemplate SecondaryViewTemplate { get; set; }

        public View PrimaryView
        {
            get => _primaryView;
            set
            {
                if (_primaryView != null)
                {
                    _primaryView.GestureRecognizers.Remove(_tapGesture);
                    Children.Remove(_primaryView);
                }

                _primaryView = value;
                if (_primaryView != null)
                {
                    _primaryView.GestureRecognizers.Add(_tapGesture);
                    Children.Insert(0, _primaryView);
                }
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            // Shows or hides the secondary view at once; the library's ExpandableView animates the
            // change and makes IsExpanded a bindable property, which this plain property is not.
            set
            {
                _isExpanded = value;
                if (_isExpanded && _secondaryView == null && SecondaryViewTemplate != null)
                {
                    _secondaryView = (View)SecondaryViewTemplate.CreateContent();
                    Children.Add(_secondaryView);
                }

                if (_secondaryView != null)
                {
                    _secondaryView.IsVisible = _isExpanded;
                }
            }
        }
    }
}
