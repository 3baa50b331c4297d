/*
 * An empty class with only a parameterless constructor; it holds no state or behavior.
 */
namespace Member.Base.Views.Base
{
    public class LayoutView
    {
        public LayoutView()
        {
        }
    }
}
