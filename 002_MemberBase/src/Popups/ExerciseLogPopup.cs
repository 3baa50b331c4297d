/*
 * Builds a form popup with text entries for sets, reps and weight, plus close and submit buttons,
 * all stacked into the base popup's content layout. Submitting closes with an OK result only when
 * at least one of the three fields holds text.
 */
using App.Platform.Forms.Controls;
using App.Platform.Forms.Effects;
using App.Platform.Forms.Helpers;
using App.Platform.Forms.Popups;
using Xamarin.Forms;

namespace Member.Base.Popups
{
  public class ExerciseLogPopup : BasePopup
  {
    public string Sets          { get; set; }
    public string Reps          { get; set; }
    public string Weight        { get; set; }

    public ExerciseLogPopup() : base(true)
    {
      // Fixes the first and third columns of the base grid at 50 units wide.
      ColumnDefinitions[0].Width = 50;
      ColumnDefinitions[2].Width = 50;

      var layout = new Grid();
      layout.SetStyleClass("ExerciseLogPopupLayout");

      var titleLabel = new Label { Text = "New Exercise Log" };
      titleLabel.SetStyleClass("ExerciseLogPopupTitle");

      var setsLabel = new Label { Text = "Sets:" };
      var repsLabel = new Label { Text = "Reps:" };
      var weightLabel = new Label { Text = "Weight:" };
      setsLabel.SetStyleClass("ExerciseLogPopupText");
      repsLabel.SetStyleClass("ExerciseLogPopupText");
      weightLabel.SetStyleClass("ExerciseLogPopupText");

      var kgLabel = new Label() { Text = "kg" };
      kgLabel.SetStyleClass("ExerciseLogPopupKg");

      var setsEntry = new ExtendedEntry();
      setsEntry.SetStyleClass("ExerciseLogPopupEntry");
      // Entry.Text binds two-way by default, so typed text is written back through the Sets path
      // of the popup's BindingContext.
      setsEntry.SetBinding(Entry.TextProperty, nameof(Sets));

      var repsEntry = new ExtendedEntry();
      repsEntry.SetStyleClass("ExerciseLogPopupEntry");
      repsEntry.SetBinding(Entry.TextProperty, nameof(Reps));

      var weightEntry = new ExtendedEntry();
      weightEntry.SetStyleClass("ExerciseLogPopupEntry");
      weightEntry.SetBinding(Entry.TextProperty, nameof(Weight));

      var closeButton = new Button();
      closeButton.SetStyleClass("CloseButton");
      closeButton.Command = new Command(Close);

      var submitButton = new Button
      {
        CornerRadius = 20,
        Command      = new Command(OnSubmit),
        Text         = "Submit"
      };
      submitButton.SetStyleClass("SubmitButton");
      
      // With no row or column given, the label lands in cell (0,0). Each label sits in column 0,
      // with its entry beside it in column 1 of the same row.
      layout.Children.Add(setsLabel);
      layout.Children.Add(setsEntry, 1, 0);
      layout.Children.Add(repsLabel, 0, 1);
      layout.Children.Add(repsEntry, 1, 1);
      layout.Children.Add(weightLabel, 0, 2);
      layout.Children.Add(weightEntry, 1, 2);
      // Shares cell (1,2) with the weight entry and is added after it, so it draws on top of that
      // entry.
      layout.Children.Add(kgLabel, 1, 2);

      ContentLayout.Add(closeButton);
      ContentLayout.Add(titleLabel);
      ContentLayout.Add(layout);
      ContentLayout.Add(submitButton);

      Content.Effects.Add(new BorderEffect { BorderRadius = 5 });
    }

    #region Methods

    private void OnSubmit()
    {
      // The checks are joined by OR. For example, Sets "3" with Reps and Weight empty still
      // closes. Only when all three are null, empty or whitespace does the tap do nothing.
      if (!string.IsNullOrWhiteSpace(Sets) ||
          !string.IsNullOrWhiteSpace(Reps) ||
          !string.IsNullOrWhiteSpace(Weight))
      {
        Close(PopupResult.OK);
      }
    }

    #endregion
  }
}
