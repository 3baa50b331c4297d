// Stands in for Mono.Android's Android.Widget.LayoutRules: RelativeLayout's rules (their value is the rule's index).
namespace Android.Widget
{
    public enum LayoutRules
    {
        AlignParentLeft = 9,
        AlignParentTop = 10,
        AlignParentRight = 11,
        AlignParentBottom = 12
    }
}
