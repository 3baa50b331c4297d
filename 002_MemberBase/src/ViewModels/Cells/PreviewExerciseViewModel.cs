/*
 * A cell view model that wraps a model and adds a section title, an expand flag and an expand
 * command. These plain properties raise no change notifications.
 */
using System.Windows.Input;
using App.Platform.ViewModels;

namespace Member.Base.ViewModels.Cells
{
    public class PreviewExerciseViewModel : ElementViewModel
    {
        public string SectionTitle { get; set; }

        public bool IsExpand { get; set; }

        public ICommand ExpandCommand { get; set; }

        public PreviewExerciseViewModel(object model) : base(model) { }
    }
}
