/*
 * Draws the header row of one filter section: a switch for true/false entries, or else a summary
 * text with an indicator that turns into an arrow when nothing is selected. The constructor builds
 * the controls and puts Update on the entry's HeaderLayoutUpdateRequested, so the toolbar can
 * refresh the row after a selection changes.
 */
using System;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Helpers;
using Member.Base.Views.BottomToolbars;
using Xamarin.Forms;

namespace Member.Base.Views.Filter
{
	public class FilterItemView: Grid
	{
		Label _leftText;
		Label _rightText;
		ExtendedSwitch _onOffControl;
		BoxView _indicator;
		Image _arrow;
		public FilterItemView(RollerEntryItem item, Action changedCallback = null)
		{
			// This replaces any earlier handler, so only the newest header for an entry gets
			// refreshed.
			item.HeaderLayoutUpdateRequested = ()=> Update(item);

			BoxView separator = new BoxView();
			NavigableElementHelper.SetStyleClass(separator, "Separator");

			_leftText = new Label { Text = item.Title };
			NavigableElementHelper.SetStyleClass(_leftText, "LeftText");

			if (item.IsBoolValue)
			{
				_onOffControl = new ExtendedSwitch { HorizontalOptions = LayoutOptions.End };
				Children.Add(_onOffControl, 1, 0);
				_onOffControl.Toggled += (args) =>
				{
					// The switch stores its new bool state as the entry's single selected value.
					item.SelectedValue = args;
					item.UpdateAction?.Invoke(item.SelectedValues);
					changedCallback?.Invoke();
				};
			}
			else
			{
				_arrow = new Image();
				NavigableElementHelper.SetStyleClass(_arrow, "IndicatorArrow");

				_indicator = new BoxView();
				NavigableElementHelper.SetStyleClass(_indicator, "Indicator");

				_rightText = new Label();
				NavigableElementHelper.SetStyleClass(_rightText, "RightText");

				Children.Add(_rightText, 1, 0);
				Children.Add(_indicator, 1, 0);
				Children.Add(_arrow, 1, 0);
			}

			Children.Add(_leftText);

			Children.Add(separator);
			Grid.SetColumnSpan(separator, 2);

			Update(item);
		}

		public void Update(RollerEntryItem item)
		{
			var name = (item.IsMultiSelection) ? item.NamesSelector?.Invoke(item.SelectedValues) :
				item.NameSelector?.Invoke(item.SelectedValue);

			if (_onOffControl != null)
				_onOffControl.IsToggled = ((bool?)item.SelectedValue) ?? false;
			if (_rightText != null)
			{
				// A non-empty summary shows the text and indicator and hides the arrow; an empty
				// summary shows only the arrow.
				if (!string.IsNullOrEmpty(name))
				{
					_rightText.Text = name;
					_rightText.IsVisible = true;
					_indicator.IsVisible = true;
					_arrow.IsVisible = false;
				}
				else
				{
					_rightText.IsVisible = false;
					_indicator.IsVisible = false;
					_arrow.IsVisible = true;
				}
			}
		}

		
	}
}
