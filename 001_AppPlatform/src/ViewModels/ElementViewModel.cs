namespace App.Platform.ViewModels
{
    /// <summary>
    /// Wraps one model object for a cell or list item; ViewModelHelper unwraps it again.
    /// </summary>
    public class ElementViewModel : ExtendedBindableObject
    {
        public ElementViewModel()
        {
        }

        public ElementViewModel(object model)
        {
            Model = model;
        }

        public object Model { get; }
    }
}
