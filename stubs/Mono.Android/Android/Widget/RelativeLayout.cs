// Stands in for Mono.Android's Android.Widget.RelativeLayout: a view group placing children by rules.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context)
            : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            // RelativeLayout.TRUE: the rule holds against the parent.
            private const int True = -1;

            private readonly int[] rules = new int[22];

            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public void AddRule(LayoutRules verb)
            {
                rules[(int) verb] = True;
            }

            public int[] GetRules()
            {
                return rules;
            }
        }
    }
}
