// Stands in for Xamarin.Forms.Platform.Android's renderers on a console: shows the page as text and
// runs a user's taps and typing the way the platform would. Runs on the main thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Android.Content;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class TextScreen
    {
        /// <summary>
        /// Pages are laid out at a fixed 360 by 640, whatever Device.Info reports, whereas
        /// Android's renderers use the window's real size.
        /// </summary>
        private const double ScreenWidth = 360;
        private const double ScreenHeight = 640;

        private readonly Context _context;
        private readonly List<object> _dialogs = new List<object>();
        private readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> _itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        private readonly ConditionalWeakTable<ItemsView, object> _thresholdCounts = new ConditionalWeakTable<ItemsView, object>();
        private readonly ConditionalWeakTable<Picker, object> _pickers = new ConditionalWeakTable<Picker, object>();
        private List<Page> _shownPages = new List<Page>();
        private List<Node> _nodes = new List<Node>();

        public TextScreen(Context context)
        {
            _context = context;
            // Alerts, action sheets and prompts are only queued and shown as text, where
            // Xamarin.Forms on Android opens native dialogs for these messages.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => _dialogs.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => _dialogs.Add(args));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => _dialogs.Add(args));
        }

        /// <summary>
        /// One line a thing the user can see, with what a tap on it runs.
        /// </summary>
        private class Node
        {
            public string Text;
            public Element Element;
            public Action Tap;
        }

        /// <summary>
        /// The page that shows: modal pages over the main page, the flyout when it is open, else
        /// the detail, and the current page of a navigation or tabbed page.
        /// </summary>
        public Page CurrentPage => PageChain().LastOrDefault();

        private List<Page> PageChain()
        {
            var chain = new List<Page>();
            var page = Application.Current?.MainPage;
            if (page == null)
                return chain;

            var modal = page.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                chain.Add(page);
                page = modal;
            }

            while (page != null)
            {
                chain.Add(page);
                switch (page)
                {
                    case FlyoutPage flyout:
                        page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                        break;
                    case NavigationPage navigation:
                        page = navigation.CurrentPage;
                        break;
                    case TabbedPage tabbed:
                        page = tabbed.CurrentPage;
                        break;
                    default:
                        page = null;
                        break;
                }
            }

            return chain;
        }

        /// <summary>
        /// Set when a rendered list asks for more items, until the host clears it.
        /// </summary>
        public bool AskedForMore { get; set; }

        /// <summary>
        /// Brings the platform in line with the page that shows (appearing, renderers, layout) and
        /// returns it as text.
        /// </summary>
        public string Render()
        {
            var chain = PageChain();
            foreach (var page in _shownPages.Where(p => !chain.Contains(p)).Reverse())
                page.SendDisappearing();
            foreach (var page in chain.Where(p => !_shownPages.Contains(p)))
            {
                EnsureRenderers(page);
                page.SendAppearing();
            }
            _shownPages = chain;

            var text = new StringBuilder();
            _nodes = new List<Node>();
            var current = chain.LastOrDefault();
            if (current != null)
            {
                EnsureRenderers(current);
                current.Layout(new Rectangle(0, 0, ScreenWidth, ScreenHeight));
                text.AppendLine($"== {(string.IsNullOrEmpty(current.Title) ? current.GetType().Name : current.Title)} ==");
                foreach (var item in current.ToolbarItems)
                    Add(item, $"<{item.Text}>", () => ((IMenuItemController)item).Activate());
                Walk(current, null);
            }

            // Views the app shows in dialogs of their own, such as overlays.
            foreach (var dialog in global::Android.App.Dialog.Showing.ToList())
            {
                if (dialog.ContentView is IVisualElementRenderer renderer && renderer.Element != null)
                {
                    EnsureRenderers(renderer.Element);
                    renderer.Element.Layout(new Rectangle(0, 0, ScreenWidth, ScreenHeight));
                    Walk(renderer.Element, null);
                    // A tap beside what the dialog shows lands on its root view.
                    if (renderer.Element is View root && root.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                        Add(root, "<#outside>", TapOf(root, null));
                }
            }

            foreach (var node in _nodes)
                text.AppendLine(node.Text);

            // What the app lays over the whole window, such as a video played full screen.
            if (_context is global::Android.App.Activity activity)
                foreach (var video in Videos(activity.Window.DecorView))
                    text.AppendLine($"(full screen video: {video.VideoUri})");

            foreach (var dialog in _dialogs)
                text.Append(DialogText(dialog));

            return text.ToString();
        }

        private static IEnumerable<global::Android.Widget.VideoView> Videos(global::Android.Views.View view)
        {
            if (view is global::Android.Widget.VideoView video)
                return new[] { video };
            var group = view as global::Android.Views.ViewGroup;
            return Enumerable.Range(0, group?.ChildCount ?? 0).SelectMany(i => Videos(group.GetChildAt(i)));
        }

        private void Add(Element element, string text, Action tap)
        {
            _nodes.Add(new Node { Element = element, Text = text, Tap = tap });
        }

        private void EnsureRenderers(Element element)
        {
            if (element is VisualElement visual && Platform.GetRenderer(visual) == null)
                Platform.CreateRendererWithContext(visual, _context);

            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                EnsureRenderers(child);
        }

        /// <summary>
        /// Visible elements in tree order. itemTap is what a tap inside a list item runs when
        /// nothing nearer takes it.
        /// </summary>
        private void Walk(Element element, Action itemTap)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;

            if (element is Page page && element != CurrentPage)
                return;

            switch (element)
            {
                case Label label:
                    var text = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrEmpty(text))
                        Add(label, text, TapOf(label, itemTap));
                    return;
                case Entry entry:
                    Add(entry, $"[{Name(entry) ?? entry.Placeholder}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}]", null);
                    return;
                case Editor editor:
                    Add(editor, $"[{Name(editor) ?? editor.Placeholder}: {editor.Text}]", null);
                    return;
                case SearchBar search:
                    Add(search, $"[{Name(search) ?? search.Placeholder}: {search.Text}]", null);
                    return;
                case Button button:
                    // A tap sends only Clicked, not the Pressed and Released that a touch gives on
                    // a device.
                    Add(button, $"<{(string.IsNullOrEmpty(button.Text) ? "#" + Name(button) : button.Text)}>", () => button.SendClicked());
                    return;
                case ImageButton imageButton:
                    Add(imageButton, $"<#{Name(imageButton)}>", () => imageButton.SendClicked());
                    return;
                case Switch toggle:
                    // A switch without a name goes by the label shown before it, its caption.
                    var caption = Name(toggle) ?? (_nodes.LastOrDefault()?.Element as Label)?.Text;
                    Add(toggle, $"[{(toggle.IsToggled ? "x" : " ")}] {caption}", () => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case CheckBox check:
                    Add(check, $"[{(check.IsChecked ? "x" : " ")}] {Name(check)}", () => check.IsChecked = !check.IsChecked);
                    return;
                case Picker picker:
                    OpenOnFocus(picker);
                    Add(picker, $"[{Name(picker) ?? picker.Title}: {(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : null)}]", null);
                    return;
                case DatePicker date:
                    Add(date, $"[{Name(date)}: {date.Date.ToString(date.Format)}]", null);
                    return;
                case TimePicker time:
                    Add(time, $"[{Name(time)}: {DateTime.Today.Add(time.Time).ToString(time.Format)}]", null);
                    return;
                case WebView web:
                    // No page is loaded; only the URL, or "html" for other sources, is shown,
                    // unlike Android's WebView.
                    Add(web, $"(web: {(web.Source as UrlWebViewSource)?.Url ?? "html"})", null);
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        Add(indicator, "(loading)", null);
                    return;
                case ListView list:
                    WalkHeaderFooter(list, list.Header, list.HeaderTemplate);
                    WalkListView(list);
                    WalkHeaderFooter(list, list.Footer, list.FooterTemplate);
                    return;
                case TableView table:
                    foreach (var section in table.Root)
                    {
                        if (!string.IsNullOrEmpty(section.Title))
                            Add(table, $"# {section.Title}", null);
                        foreach (var cell in section)
                            WalkCell(cell, TapOf(cell, null));
                    }
                    return;
                case ItemsView items:
                    WalkItemsView(items);
                    return;
            }

            var before = _nodes.Count;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, itemTap);

            // A tappable thing with nothing to read inside, such as an icon.
            if (_nodes.Count == before && element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                Add(view, $"<#{Name(view)}>", TapOf(view, itemTap));
        }

        /// <summary>
        /// As on Android, a picker asked to take focus opens its list as a dialog; picking an item
        /// or cancelling closes it and the picker loses focus.
        /// </summary>
        private void OpenOnFocus(Picker picker)
        {
            if (_pickers.TryGetValue(picker, out _))
                return;
            _pickers.Add(picker, null);
            ((IVisualElementController)picker).FocusChangeRequested += (sender, args) =>
            {
                if (!args.Focus || _dialogs.Contains(picker))
                    return;
                args.Result = true;
                picker.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                _dialogs.Add(picker);
            };
        }

        private static string Name(Element element)
            => element.AutomationId ?? element.ClassId ?? (element as NavigableElement)?.StyleClass?.FirstOrDefault();

        /// <summary>
        /// A tap on an element runs the nearest tap gesture or button from it up to the page, else
        /// the list item it is in.
        /// </summary>
        private static Action TapOf(Element element, Action itemTap)
        {
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                if (e is View view)
                {
                    var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (tap != null)
                        return () => tap.SendTapped(view);
                }

                if (e is Button button)
                    return () => button.SendClicked();

                if (e is Cell || e is ItemsView)
                    break;
            }

            return itemTap;
        }

        private void WalkHeaderFooter(Element owner, object content, DataTemplate template)
        {
            var view = content as View;
            if (view == null && content != null && template != null)
            {
                view = (View)template.CreateContent();
                view.BindingContext = content;
            }

            if (view != null)
            {
                if (view.Parent == null)
                    view.Parent = owner;
                Prepare(view);
                Walk(view, null);
            }
        }

        private void WalkListView(ListView list)
        {
            ITemplatedItemsList<Cell> templated = list.TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    if (group.HeaderContent != null)
                        WalkCell(group.HeaderContent, null);
                    for (var i = 0; i < group.Count; i++)
                    {
                        var groupIndex = g;
                        var index = i;
                        var cell = group[i];
                        WalkCell(cell, () => list.NotifyRowTapped(groupIndex, index, cell));
                    }
                }
            }
            else
            {
                for (var i = 0; i < templated.Count; i++)
                {
                    var index = i;
                    var cell = templated[i];
                    WalkCell(cell, () => list.NotifyRowTapped(index, cell));
                }
            }
        }

        private void WalkCell(Cell cell, Action tap)
        {
            // Each cell gets Appearing on every Render, not only when it scrolls into view as on
            // Android.
            cell.SendAppearing();
            switch (cell)
            {
                case ViewCell viewCell when viewCell.View != null:
                    Prepare(viewCell.View);
                    var before = _nodes.Count;
                    Walk(viewCell.View, tap);
                    if (_nodes.Count == before && tap != null)
                        Add(cell, "- (item)", tap);
                    else if (_nodes.Count > before)
                        _nodes[before].Text = "- " + _nodes[before].Text;
                    return;
                case SwitchCell switchCell:
                    Add(cell, $"[{(switchCell.On ? "x" : " ")}] {switchCell.Text}", () => switchCell.On = !switchCell.On);
                    return;
                case EntryCell entryCell:
                    Add(cell, $"[{cell.AutomationId ?? entryCell.Label}: {entryCell.Text}]", null);
                    return;
                case TextCell textCell:
                    if (!string.IsNullOrEmpty(textCell.Text) || !string.IsNullOrEmpty(textCell.Detail))
                        Add(cell, "- " + string.Join(" | ", new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t))), () =>
                        {
                            tap?.Invoke();
                            textCell.Command?.Execute(textCell.CommandParameter);
                        });
                    return;
            }
        }

        private void WalkItemsView(ItemsView items)
        {
            var list = Items(items).ToList();
            if (list.Count == 0)
            {
                if (items.EmptyView is View emptyView)
                {
                    if (emptyView.Parent == null)
                        emptyView.Parent = items;
                    Prepare(emptyView);
                    Walk(emptyView, null);
                }
                else if (items.EmptyView != null)
                {
                    Add(items, items.EmptyView.ToString(), null);
                }
                return;
            }

            var views = _itemViews.GetOrCreateValue(items);
            foreach (var item in list)
            {
                if (!views.TryGetValue(item, out var view))
                {
                    var template = items.ItemTemplate is DataTemplateSelector selector
                        ? selector.SelectTemplate(item, items)
                        : items.ItemTemplate;
                    var content = template?.CreateContent();
                    view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    view.Parent = items;
                    views[item] = view;
                }

                Prepare(view);
                var before = _nodes.Count;
                var selected = item;
                Walk(view, items is SelectableItemsView selectable ? () => Select(selectable, selected) : (Action)null);
                if (_nodes.Count > before)
                    _nodes[before].Text = "- " + _nodes[before].Text;
            }

            // As a user scrolling to the end would, the last item asks for more once a count.
            if (items.RemainingItemsThreshold >= 0 && (!_thresholdCounts.TryGetValue(items, out var count) || (int)count != list.Count))
            {
                _thresholdCounts.AddOrUpdate(items, list.Count);
                AskedForMore = true;
                items.SendRemainingItemsThresholdReached();
            }
        }

        private static void Select(SelectableItemsView view, object item)
        {
            if (view.SelectionMode == SelectionMode.Multiple)
                view.SelectedItems.Add(item);
            else
                view.SelectedItem = item;
        }

        private static IEnumerable<object> Items(ItemsView items)
        {
            if (items.ItemsSource == null)
                return Enumerable.Empty<object>();

            var all = items.ItemsSource.Cast<object>();
            return items is GroupableItemsView groupable && groupable.IsGrouped
                ? all.SelectMany(group => ((IEnumerable)group).Cast<object>())
                : all;
        }

        /// <summary>
        /// Gives an item's view its renderers and a row of the screen's width.
        /// </summary>
        private void Prepare(View view)
        {
            EnsureRenderers(view);
            var height = view.Measure(ScreenWidth, double.PositiveInfinity).Request.Height;
            view.Layout(new Rectangle(0, 0, ScreenWidth, height > 0 ? height : 44));
        }

        private static string DialogText(object dialog)
        {
            switch (dialog)
            {
                case AlertArguments alert:
                    return $"[alert] {alert.Title}\n{alert.Message}\n" + string.Join(" ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => $"<{b}>")) + "\n";
                case ActionSheetArguments sheet:
                    return $"[choose] {sheet.Title}\n" + string.Join(" ", sheet.Buttons.Append(sheet.Destruction).Append(sheet.Cancel).Where(b => b != null).Select(b => $"<{b}>")) + "\n";
                case PromptArguments prompt:
                    return $"[prompt] {prompt.Title}\n{prompt.Message}\n[prompt: ]\n<{prompt.Accept}> <{prompt.Cancel}>\n";
                case Picker picker:
                    return $"[choose] {picker.Title}\n" + string.Join(" ", picker.Items.Select(i => $"<{i}>")) + "\n";
            }
            return "";
        }

        /// <summary>
        /// A tap on the open dialog's button, a toolbar item, a button, or what a text belongs to.
        /// Returns an error text when nothing on the screen matches.
        /// </summary>
        public string Tap(string target)
        {
            var dialog = _dialogs.LastOrDefault();
            if (dialog != null)
                return TapDialog(dialog, target, null);

            var node = _nodes.FirstOrDefault(n => n.Tap != null && n.Element.AutomationId == target)
                       ?? NodeFor(target, n => n.Tap != null);
            if (node == null)
                return $"nothing to tap: {target}";

            node.Tap();
            return null;
        }

        /// <summary>
        /// A swipe to the left across what a text belongs to: the nearest swipe gesture for that
        /// direction from it up to the page.
        /// </summary>
        public string Swipe(string target)
        {
            var node = NodeFor(target, n => true);
            for (var e = node?.Element; e != null && !(e is Page); e = e.Parent)
            {
                var swipe = (e as View)?.GestureRecognizers.OfType<SwipeGestureRecognizer>().FirstOrDefault(g => g.Direction.HasFlag(SwipeDirection.Left));
                if (swipe != null)
                {
                    swipe.SendSwiped((View)e, SwipeDirection.Left);
                    return null;
                }
            }
            return $"nothing to swipe: {target}";
        }

        /// <summary>
        /// The first node of those taken whose text is the target, else the first whose text holds it.
        /// </summary>
        private Node NodeFor(string target, Func<Node, bool> taken)
        {
            return _nodes.FirstOrDefault(n => taken(n) && Matches(n.Text, target))
                   ?? _nodes.FirstOrDefault(n => taken(n) && n.Text.Contains(target, StringComparison.OrdinalIgnoreCase));
        }

        private static bool Matches(string text, string target)
        {
            text = text.StartsWith("- ") ? text.Substring(2) : text;
            return string.Equals(text, target, StringComparison.OrdinalIgnoreCase)
                   || string.Equals(text, $"<{target}>", StringComparison.OrdinalIgnoreCase)
                   || string.Equals(text, $"<#{target}>", StringComparison.OrdinalIgnoreCase);
        }

        private string TapDialog(object dialog, string button, string promptText)
        {
            bool Is(string b) => b != null && string.Equals(b, button, StringComparison.OrdinalIgnoreCase);
            switch (dialog)
            {
                case AlertArguments alert when Is(alert.Accept) || Is(alert.Cancel):
                    _dialogs.Remove(dialog);
                    alert.SetResult(Is(alert.Accept));
                    return null;
                case ActionSheetArguments sheet when sheet.Buttons.Any(Is) || Is(sheet.Cancel) || Is(sheet.Destruction):
                    _dialogs.Remove(dialog);
                    sheet.SetResult(sheet.Buttons.Append(sheet.Cancel).Append(sheet.Destruction).First(Is));
                    return null;
                case PromptArguments prompt when Is(prompt.Accept) || Is(prompt.Cancel):
                    _dialogs.Remove(dialog);
                    prompt.SetResult(Is(prompt.Accept) ? _promptText : null);
                    return null;
                case Picker picker when picker.Items.Any(Is):
                    _dialogs.Remove(dialog);
                    picker.SelectedIndex = picker.Items.IndexOf(picker.Items.First(Is));
                    picker.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    return null;
            }
            return $"the dialog has no button {button}";
        }

        private string _promptText;

        /// <summary>
        /// Types the rest of the line into what its first words name: the fewest words that name
        /// something, so a placeholder of several words (such as "New password") can be used.
        /// </summary>
        public string Type(string line)
        {
            var words = line.Split(' ');
            for (var count = 1; count <= words.Length; count++)
            {
                var name = string.Join(" ", words.Take(count));
                if (Find(name) != null)
                    return Type(name, string.Join(" ", words.Skip(count)));
            }
            return Type(words[0], string.Join(" ", words.Skip(1)));
        }

        private Element Find(string name)
        {
            return _nodes.Select(n => n.Element).FirstOrDefault(e => e.AutomationId == name)
                   ?? _nodes.Select(n => n.Element).FirstOrDefault(e => (e as InputView)?.Placeholder == name || (e as SearchBar)?.Placeholder == name || (e as Picker)?.Title == name || Name(e) == name);
        }

        /// <summary>
        /// Types into the entry, editor or search bar of that name (AutomationId or placeholder),
        /// or picks the item of that text in a picker.
        /// </summary>
        public string Type(string name, string text)
        {
            if (_dialogs.LastOrDefault() is PromptArguments && name == "prompt")
            {
                _promptText = text;
                return null;
            }

            var element = Find(name);
            switch (element)
            {
                case SearchBar search:
                    search.Text = text;
                    // Typing also presses the search button, which on a device takes a separate
                    // key.
                    search.OnSearchButtonPressed();
                    return null;
                case InputView input:
                    // The whole text arrives as one change, where a keyboard on a device changes
                    // it key by key.
                    input.Text = text;
                    return null;
                case Picker picker:
                    var index = picker.Items.IndexOf(text);
                    if (index < 0)
                        return $"{name} has no item {text}";
                    picker.SelectedIndex = index;
                    return null;
                // On a device the date comes from a dialog; here it is text parsed in the current
                // culture, and text that doesn't parse falls through to the nothing-to-type-into
                // message.
                case DatePicker date when DateTime.TryParse(text, out var day):
                    date.Date = day;
                    return null;
                case TimePicker time when TimeSpan.TryParse(text, out var span):
                    time.Time = span;
                    return null;
            }
            return $"nothing to type into: {name}";
        }

        /// <summary>
        /// The back key closes an open dialog as its cancel would. A dialog window that takes
        /// focus takes the key even when it cannot be cancelled.
        /// </summary>
        public bool CancelDialog()
        {
            var window = global::Android.App.Dialog.Showing.LastOrDefault();
            if (_dialogs.Count == 0 && window != null && !window.Window.Attributes.Flags.HasFlag(global::Android.Views.WindowManagerFlags.NotFocusable))
            {
                if (window.Cancelable)
                    window.Hide();
                return true;
            }

            var dialog = _dialogs.LastOrDefault();
            if (dialog == null)
                return false;

            _dialogs.Remove(dialog);
            switch (dialog)
            {
                case AlertArguments alert:
                    alert.SetResult(false);
                    break;
                case ActionSheetArguments sheet:
                    sheet.SetResult(sheet.Cancel);
                    break;
                case PromptArguments prompt:
                    prompt.SetResult(null);
                    break;
                case Picker picker:
                    picker.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Opens the flyout menu.
        /// </summary>
        public string Menu()
        {
            var flyout = PageChain().OfType<FlyoutPage>().FirstOrDefault();
            if (flyout == null)
                return "no menu on this page";

            flyout.IsPresented = true;
            return null;
        }

        /// <summary>
        /// The showing web view goes to the URL: Navigating, then, unless cancelled, Navigated.
        /// </summary>
        public string Navigate(string url)
        {
            var web = _nodes.Select(n => n.Element).OfType<WebView>().FirstOrDefault();
            if (web == null)
                return "no web view on this page";

            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url);
            web.SendNavigating(navigating);
            if (navigating.Cancel)
                return null;

            var source = new UrlWebViewSource { Url = url };
            // Navigated always reports success and nothing is fetched, unlike a real web view.
            web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success));
            return null;
        }
    }
}
