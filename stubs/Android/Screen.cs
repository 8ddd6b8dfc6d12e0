// The device's screen, not a library's API: what the user sees as text (pages, their elements, menu, popup, prompts,
// the phone's log) and what the user does on it (tap, type, pick, back, pause, resume), for stubs/AndroidHost and
// the tests. Xamarin.Forms objects are read and driven on the main thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Rg.Plugins.Popup.Services;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Platform.Android;
using Page = Xamarin.Forms.Page;

namespace Stubs
{
    public static class Screen
    {
        /// <summary>Something on the screen the user can act on, found by one of its names.</summary>
        class Target
        {
            public string[] Names;
            public int Layer;
            public Action Tap;
            public Action<string> Type, Pick;
            public Action Enter;
        }

        class Walker
        {
            public readonly StringBuilder Text = new StringBuilder();
            public readonly List<Target> Targets = new List<Target>();
            public int Layer;
            public List<string> Row;
            string lastLabel;
            /// <summary>A check box is also named by the label that follows it.</summary>
            Target lastCheck;

            void Line(int depth, string line)
            {
                if (Row != null)
                    Row.Add(line);
                else
                    Text.Append(' ', depth * 2).AppendLine(line);
            }

            void Add(Target target, params string[] names)
            {
                target.Names = names.Where(n => !string.IsNullOrWhiteSpace(n)).Select(n => n.Trim()).ToArray();
                target.Layer = Layer;
                Targets.Add(target);
            }

            static string Flat(string text) => text?.Replace("\r", "").Replace("\n", " / ");

            static string Ids(Element element) => (element.AutomationId ?? element.StyleId) is string id ? " #" + id : "";

            static TapGestureRecognizer[] Taps(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().ToArray();

            static Action Tapped(View view) => Taps(view).Length == 0 ? null : (Action)(() =>
            {
                foreach (var tap in Taps(view))
                    tap.SendTapped(view);
            });

            public void Page(Page page, int depth)
            {
                if (!(page is NavigationPage))
                    Line(depth, "page " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\""));
                foreach (var item in page.ToolbarItems)
                {
                    Line(depth + 1, "toolbar [" + (item.Text ?? item.IconImageSource?.ToString()) + "]" + Ids(item));
                    Add(new Target { Tap = ((IMenuItemController)item).Activate }, item.Text, item.AutomationId, item.StyleId);
                }
                if (page is NavigationPage)
                {
                    // The navigation bar's back arrow of a pushed page.
                    var current = ((NavigationPage)page).CurrentPage;
                    if (page.Navigation.NavigationStack.Count > 1 && NavigationPage.GetHasNavigationBar(current) && NavigationPage.GetHasBackButton(current))
                    {
                        Line(depth + 1, "toolbar [←] #NavigationBack");
                        Add(new Target { Tap = () => ((NavigationPage)page).PopAsync() }, "←", "NavigationBack");
                    }
                    Page(current, depth);
                    return;
                }
                if (page is MultiPage<Page> tabs)
                {
                    Line(depth + 1, "tabs: " + string.Join(" | ", tabs.Children.Select(t => t == tabs.CurrentPage ? "*" + t.Title + "*" : t.Title)));
                    foreach (var tab in tabs.Children)
                        Add(new Target { Tap = () => tabs.CurrentPage = tab }, tab.Title, tab.AutomationId, tab.StyleId);
                    if (tabs.CurrentPage != null)
                        Page(tabs.CurrentPage, depth + 1);
                }
                else if (page is ContentPage content && content.Content != null)
                    Walk(content.Content, depth + 1);
                if (page is MenuContainerPage menuPage && menuPage.SlideMenu?.IsShown == true)
                {
                    Line(depth + 1, "menu:");
                    Layer++;
                    Walk(menuPage.SlideMenu, depth + 2);
                    Layer--;
                }
            }

            public void Walk(Element element, int depth)
            {
                if (element is VisualElement visual && !visual.IsVisible)
                    return;
                switch (element)
                {
                    case Label label:
                        var text = Flat(label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text);
                        var tapped = Tapped(label);
                        if (string.IsNullOrWhiteSpace(text) && tapped == null)
                            return;
                        Line(depth, tapped == null ? text : "<" + text + ">");
                        lastLabel = text;
                        if (lastCheck != null)
                            lastCheck.Names = lastCheck.Names.Append(text.Trim()).ToArray();
                        lastCheck = null;
                        if (tapped != null)
                            Add(new Target { Tap = tapped }, text, label.AutomationId, label.StyleId);
                        return;
                    case Button button:
                        Line(depth, "[" + Flat(string.IsNullOrEmpty(button.Text) ? button.ImageSource?.ToString() : button.Text) + "]" + (button.IsEnabled ? "" : " (disabled)"));
                        // A tap here raises only Clicked, while a touch on an Android device also
                        // makes the Forms button renderer raise Pressed and Released.
                        Add(new Target { Tap = button.IsEnabled ? button.SendClicked : (Action)null }, button.Text, button.AutomationId, button.StyleId, button.ImageSource?.ToString());
                        return;
                    case ImageButton imageButton:
                        Line(depth, "[image " + (imageButton.AutomationId ?? imageButton.StyleId ?? imageButton.Source?.ToString()) + "]");
                        Add(new Target { Tap = imageButton.SendClicked }, imageButton.AutomationId, imageButton.StyleId);
                        return;
                    case Entry _:
                    case Editor _:
                    case SearchBar _:
                        var input = (InputView)element;
                        var password = input is Entry entry && entry.IsPassword;
                        Line(depth, "field \"" + input.Placeholder + "\": " + (password ? new string('•', input.Text?.Length ?? 0) + " (password)" : Flat(input.Text)) + Ids(input) + (input.IsEnabled ? "" : " (disabled)"));
                        Add(new Target
                        {
                            Type = s => input.Text = s,
                            Enter = () => { if (input is Entry e) e.SendCompleted(); else if (input is SearchBar b) b.OnSearchButtonPressed(); }
                        }, input.Placeholder, input.AutomationId, input.StyleId, lastLabel);
                        return;
                    case Switch toggle:
                        Line(depth, "switch " + (toggle.IsToggled ? "on" : "off") + Ids(toggle) + (toggle.IsEnabled ? "" : " (disabled)"));
                        if (toggle.IsEnabled)
                            Add(new Target { Tap = () => toggle.IsToggled = !toggle.IsToggled, Pick = s => toggle.IsToggled = s == "on" }, toggle.AutomationId, toggle.StyleId, lastLabel);
                        return;
                    case CheckBox check:
                        Line(depth, (check.IsChecked ? "[x]" : "[ ]") + Ids(check));
                        Add(lastCheck = new Target { Tap = () => check.IsChecked = !check.IsChecked, Pick = s => check.IsChecked = s == "on" }, check.AutomationId, check.StyleId, lastLabel);
                        return;
                    case Picker picker:
                        Line(depth, "picker \"" + picker.Title + "\": " + (picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "") + Ids(picker) + " {" + string.Join(" | ", picker.Items) + "}");
                        // Picking sets SelectedIndex directly and opens no dialog, so Focused and
                        // Unfocused are not raised as they are when Android's picker dialog opens
                        // and closes.
                        Add(new Target { Pick = s => picker.SelectedIndex = IndexOf(picker.Items, s) }, picker.Title, picker.AutomationId, picker.StyleId, lastLabel);
                        return;
                    case DatePicker date:
                        Line(depth, "date: " + date.Date.ToString(date.Format) + Ids(date));
                        Add(new Target { Pick = s => PickDate(date, s) }, date.AutomationId, date.StyleId, lastLabel);
                        return;
                    case ActivityIndicator busy:
                        if (busy.IsRunning)
                            Line(depth, "(busy)");
                        return;
                    case WebView web:
                        Line(depth, "web: " + Flat((web.Source as UrlWebViewSource)?.Url ?? (web.Source as HtmlWebViewSource)?.Html));
                        return;
                    case Map map:
                        Line(depth, "map:");
                        foreach (var pin in map.Pins.ToList())
                        {
                            Line(depth + 1, "pin " + pin.Label + (string.IsNullOrEmpty(pin.Address) ? "" : " — " + Flat(pin.Address)));
                            Add(new Target { Tap = () => map.SendPinClicked(pin) }, pin.Label, pin.Address);
                        }
                        return;
                    case ListView list:
                        ListRows(list, depth);
                        return;
                    case TableView table:
                        var model = ((ITableViewController)table).Model;
                        for (var s = 0; s < table.Root.Count; s++)
                        {
                            if (!string.IsNullOrEmpty(table.Root[s].Title))
                                Line(depth, table.Root[s].Title + ":");
                            for (var r = 0; r < table.Root[s].Count; r++)
                            {
                                var (section, row) = (s, r);
                                Cell(table.Root[s][r], depth + 1, () => model.RowSelected(section, row));
                            }
                        }
                        return;
                    case CarouselView carousel:
                        var items = Items(carousel.ItemsSource);
                        if (carousel.Position >= 0 && carousel.Position < items.Count)
                        {
                            Line(depth, "carousel " + (carousel.Position + 1) + "/" + items.Count + ":");
                            // A swipe: "pick carousel N" shows the N-th item.
                            Add(new Target { Pick = s => carousel.Position = int.Parse(s) - 1 }, carousel.AutomationId, carousel.StyleId, "carousel");
                            Walk(Templated(carousel, carousel.ItemTemplate, items[carousel.Position]), depth + 1);
                        }
                        return;
                    case ItemsView itemsView:
                        CollectionRows(itemsView, depth);
                        return;
                }
                if (element is VisualElement rendered && Renderers.Get(rendered) is IVisualElementRenderer renderer)
                {
                    Native(renderer.View, depth);
                    return;
                }
                if (element is View view && Row == null && Taps(view).Length > 0)
                {
                    // A tappable group: one line of its texts.
                    var texts = Collect(() => Children(element, depth));
                    Line(depth, "<" + string.Join(" · ", texts) + ">" + Ids(view));
                    Add(new Target { Tap = Tapped(view) }, new[] { view.AutomationId, view.StyleId, string.Join(" · ", texts) }.Concat(texts).ToArray());
                    return;
                }
                if (element is Image image && Tapped(image) != null)
                {
                    Line(depth, "<image " + (image.AutomationId ?? image.StyleId ?? image.Source?.ToString()) + ">");
                    Add(new Target { Tap = Tapped(image) }, image.AutomationId, image.StyleId);
                    return;
                }
                Children(element, depth);
            }

            /// <summary>A native view a renderer made: its texts, and a list's rows, which a tap clicks.</summary>
            void Native(global::Android.Views.View view, int depth)
            {
                switch (view)
                {
                    case global::Android.Widget.TextView text:
                        if (!string.IsNullOrWhiteSpace(text.Text))
                            Line(depth, Flat(text.Text));
                        break;
                    case global::Android.Widget.ListView list:
                        Line(depth, "list:");
                        var rows = list.Rows();
                        for (var i = 0; i < rows.Count; i++)
                        {
                            var (row, position) = (rows[i], i);
                            RowOfTexts(depth + 1, "- ", () => Native(row, 0), () => list.PerformItemClick(row, position, list.Adapter.GetItemId(position)));
                        }
                        break;
                    case global::Android.Views.ViewGroup group:
                        foreach (var child in group.Children)
                            Native(child, depth);
                        break;
                }
            }

            void Children(Element element, int depth)
            {
                foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                    Walk(child, depth);
            }

            List<string> Collect(Action walk)
            {
                var outer = Row;
                Row = new List<string>();
                try
                {
                    walk();
                    return Row;
                }
                finally
                {
                    Row = outer;
                }
            }

            void Cell(Cell cell, int depth, Action tap, string mark = "- ")
            {
                switch (cell)
                {
                    case TextCell textCell:
                        Line(depth, mark + Flat(textCell.Text) + (string.IsNullOrEmpty(textCell.Detail) ? "" : " · " + Flat(textCell.Detail)));
                        Add(new Target { Tap = tap }, textCell.Text, textCell.Detail, textCell.AutomationId);
                        break;
                    case SwitchCell switchCell:
                        Line(depth, mark + Flat(switchCell.Text) + ": switch " + (switchCell.On ? "on" : "off"));
                        Add(new Target { Tap = () => switchCell.On = !switchCell.On, Pick = s => switchCell.On = s == "on" }, switchCell.Text, switchCell.AutomationId);
                        break;
                    case EntryCell entryCell:
                        Line(depth, "- field \"" + entryCell.Label + "\": " + entryCell.Text);
                        Add(new Target { Type = s => entryCell.Text = s }, entryCell.Label, entryCell.Placeholder, entryCell.AutomationId);
                        break;
                    case ViewCell viewCell when viewCell.View != null:
                        RowOfTexts(depth, mark, () => Walk(viewCell.View, depth), tap);
                        break;
                }
            }

            void ListRows(ListView list, int depth)
            {
                Line(depth, "list:" + Ids(list));
                var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                if (!list.IsGroupingEnabled)
                {
                    for (var i = 0; i < cells.Count; i++)
                        ListRow(list, cells[i], 0, i, depth + 1);
                    return;
                }
                for (var g = 0; g < cells.Count; g++)
                {
                    var group = cells.GetGroup(g);
                    Line(depth + 1, string.Join(" · ", Collect(() => Cell(group.HeaderContent, 0, null, ""))) + ":");
                    for (var i = 0; i < group.Count; i++)
                        ListRow(list, group[i], g, i, depth + 2);
                }
            }

            void ListRow(ListView list, Cell cell, int group, int index, int depth)
            {
                Cell(cell, depth, () => list.NotifyRowTapped(group, index, cell), list.SelectedItem != null && list.SelectedItem == cell.BindingContext ? "* " : "- ");
            }

            void CollectionRows(ItemsView itemsView, int depth)
            {
                Line(depth, "list:" + Ids(itemsView));
                var groupable = itemsView as GroupableItemsView;
                foreach (var item in Items(itemsView.ItemsSource))
                {
                    if (groupable?.IsGrouped == true)
                    {
                        if (groupable.GroupHeaderTemplate != null)
                            Line(depth + 1, string.Join(" · ", Collect(() => Walk(Templated(itemsView, groupable.GroupHeaderTemplate, item), 0))) + ":");
                        foreach (var inner in Items((IEnumerable)item))
                            CollectionRow(itemsView, inner, depth + 2);
                    }
                    else
                        CollectionRow(itemsView, item, depth + 1);
                }
            }

            void CollectionRow(ItemsView itemsView, object item, int depth)
            {
                var selectable = itemsView as SelectableItemsView;
                RowOfTexts(depth, selectable != null && selectable.SelectedItem == item ? "* " : "- ", () => Walk(Templated(itemsView, itemsView.ItemTemplate, item), depth),
                    selectable != null && selectable.SelectionMode != SelectionMode.None ? () => selectable.SelectedItem = item : (Action)null);
            }

            /// <summary>A row: one line of the texts its walk shows, tapped by all of them or by any one.</summary>
            void RowOfTexts(int depth, string mark, Action walk, Action tap)
            {
                var texts = Collect(walk);
                Line(depth, mark + string.Join(" · ", texts));
                Add(new Target { Tap = tap }, new[] { string.Join(" · ", texts) }.Concat(texts).ToArray());
            }
        }

        // The views the platform made for items of a CollectionView or CarouselView, kept as long as the items are.
        static readonly ConditionalWeakTable<object, View> rows = new ConditionalWeakTable<object, View>();

        static View Templated(ItemsView itemsView, DataTemplate template, object item)
        {
            if (rows.TryGetValue(item, out var row))
                return row;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, itemsView);
            row = template == null ? new Label { Text = item?.ToString() } : (View)template.CreateContent();
            row.BindingContext = item;
            row.Parent = itemsView;
            rows.AddOrUpdate(item, row);
            return row;
        }

        static List<object> Items(IEnumerable items) => items?.Cast<object>().ToList() ?? new List<object>();

        static int IndexOf(IList<string> items, string value)
        {
            var index = items.IndexOf(items.FirstOrDefault(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase)));
            if (index < 0)
                throw new ArgumentException("no choice '" + value + "'");
            return index;
        }

        /// <summary>Opens the date dialog, sets the date and closes it (Focused, DateSelected, Unfocused).</summary>
        static void PickDate(DatePicker date, string value)
        {
            var picked = DateTime.ParseExact(value, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            var isFocused = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
            date.SetValue(isFocused, true);
            date.Date = picked;
            date.SetValue(isFocused, false);
        }

        static int logShown, crashesShown;

        /// <summary>Forgets the phone's log and crashes seen so far (a new app on the device).</summary>
        public static void Reset()
        {
            lock (Phone.Log) Phone.Log.Clear();
            logShown = 0;
            lock (MainThread.Instance.Crashes) crashesShown = MainThread.Instance.Crashes.Count;
        }

        static Walker Walk() => MainThread.Instance.Run(() =>
        {
            var walker = new Walker();
            var root = Device.ModalStack.LastOrDefault() ?? Device.MainPage;
            if (Device.Activity?.IsFinishing == true)
                walker.Text.AppendLine("(the app is closed)");
            else if (root == null)
                walker.Text.AppendLine("(no page)");
            else
                walker.Page(root, 0);
            walker.Layer = 2;
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                walker.Text.AppendLine("popup " + popup.GetType().Name + ":");
                walker.Walk(popup.Content, 1);
            }
            walker.Layer = 3;
            foreach (var prompt in Prompts())
            {
                walker.Text.AppendLine("prompt \"" + prompt.Title + "\"" + (string.IsNullOrEmpty(prompt.Message) ? "" : ": " + prompt.Message.Replace("\n", " / "))
                    + (prompt.Input == null ? "" : " input: " + prompt.Input) + " " + string.Concat(prompt.Buttons.Select(b => "[" + b + "]")));
                foreach (var button in prompt.Buttons)
                    walker.Targets.Add(new Target { Names = new[] { button }, Layer = 3, Tap = () => prompt.Answer(button) });
                walker.Targets.Add(new Target { Names = new[] { prompt.Title }, Layer = 3, Type = s => prompt.Input = s });
            }
            return walker;
        });

        static List<Prompt> Prompts()
        {
            lock (Phone.Prompts) return Phone.Prompts.ToList();
        }

        /// <summary>The screen as text, then the phone's log lines and the crashes since the last time.</summary>
        public static string Text()
        {
            var text = Walk().Text;
            if (Phone.Loading != null)
                text.AppendLine("loading: " + Phone.Loading);
            lock (Phone.Log)
            {
                foreach (var line in Phone.Log.Skip(logShown))
                    text.AppendLine("log: " + line);
                logShown = Phone.Log.Count;
            }
            lock (MainThread.Instance.Crashes)
            {
                foreach (var crash in MainThread.Instance.Crashes.Skip(crashesShown))
                    text.AppendLine("crash: " + crash.GetType().Name + ": " + crash.Message);
                crashesShown = MainThread.Instance.Crashes.Count;
            }
            return text.ToString();
        }

        /// <summary>Runs the action of the target named so (on the main thread, as the user's touch would), or throws if
        /// nothing on the screen by that name takes it, then waits until the app is idle.</summary>
        static void Act(string name, Func<Target, Action> action)
        {
            var work = MainThread.Instance.Run(() =>
            {
                var targets = Walk().Targets.Where(t => action(t) != null).OrderByDescending(t => t.Layer).ToList();
                var found = string.IsNullOrWhiteSpace(name) ? null : targets.FirstOrDefault(t => t.Names.Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
                    ?? targets.FirstOrDefault(t => t.Names.Any(n => n.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0));
                return found == null ? null : action(found);
            });
            if (work == null)
                throw new ArgumentException("nothing on the screen for '" + name + "'");
            MainThread.Instance.Post(_ => work(), null);
            Device.WaitIdle();
        }

        public static void Tap(string name) => Act(name, t => t.Tap);
        /// <summary>
        /// The whole text is set in one assignment and the field is never focused, so TextChanged
        /// fires once with the final text, while typing on an Android keyboard focuses the field
        /// first and changes the text with each key.
        /// </summary>
        public static void Type(string field, string text) => Act(field, t => t.Type == null ? null : (Action)(() => t.Type(text)));
        public static void Enter(string field) => Act(field, t => t.Enter);
        public static void Pick(string field, string value) => Act(field, t => t.Pick == null ? null : (Action)(() => t.Pick(value)));

        /// <summary>Sets the phone's state as its user would in the phone's own settings: the network (online) or an
        /// enrolled fingerprint (fingerprint), on or off; the network's change reaches the app on the main thread, as
        /// Android's connectivity broadcast does.</summary>
        public static void Set(string state, string value)
        {
            if (value != "on" && value != "off" || state != "online" && state != "fingerprint")
                throw new ArgumentException("set online on|off, set fingerprint on|off");
            if (state == "online")
                MainThread.Instance.Run(() => Phone.Online = value == "on");
            else
                Phone.FingerprintAvailable = value == "on";
            Device.WaitIdle();
        }

        /// <summary>Runs one command line (tap TEXT, type FIELD TEXT, enter FIELD, pick FIELD VALUE, back, pause, resume,
        /// wait SECONDS, set online|fingerprint on|off) and returns an error line if it failed, then the screen. FIELD is one word or "quoted".</summary>
        public static string Command(string line)
        {
            var words = Split(line);
            var error = "";
            try
            {
                switch (words.Count == 0 ? "" : words[0])
                {
                    case "tap" when words.Count == 2: Tap(words[1]); break;
                    case "type" when words.Count == 3: Type(words[1], words[2]); break;
                    case "enter" when words.Count == 2: Enter(words[1]); break;
                    case "pick" when words.Count == 3: Pick(words[1], words[2]); break;
                    case "set" when words.Count == 3: Set(words[1], words[2]); break;
                    case "back": Device.Back(); Device.WaitIdle(); break;
                    case "pause": Device.Pause(); Device.WaitIdle(); break;
                    case "resume": Device.Resume(); Device.WaitIdle(); break;
                    case "wait": Thread.Sleep(TimeSpan.FromSeconds(words.Count > 1 ? double.Parse(words[1], CultureInfo.InvariantCulture) : 1)); Device.WaitIdle(); break;
                    case "": break;
                    default: throw new ArgumentException("commands: tap TEXT, type FIELD TEXT, enter FIELD, pick FIELD VALUE, back, pause, resume, wait SECONDS, set online|fingerprint on|off");
                }
            }
            catch (Exception e)
            {
                error = "error: " + e.Message + Environment.NewLine;
            }
            try
            {
                return error + Text();
            }
            catch (Exception e)
            {
                return error + "error: the screen cannot be shown: " + e.GetBaseException() + Environment.NewLine;
            }
        }

        /// <summary>The command's words: the first two split at spaces (a "quoted" one may hold spaces), the rest of the
        /// line is the last word.</summary>
        static List<string> Split(string line)
        {
            var words = new List<string>();
            line = line.Trim();
            var verb = line.Split(' ')[0];
            var count = verb == "type" || verb == "pick" || verb == "set" ? 3 : 2;
            while (line.Length > 0)
            {
                if (words.Count == count - 1)
                {
                    words.Add(line.Trim('"'));
                    break;
                }
                var end = line.StartsWith("\"") ? line.IndexOf('"', 1) : line.IndexOf(' ');
                if (end < 0)
                    end = line.Length;
                words.Add(line.Substring(0, end).Trim('"'));
                line = line.Substring(Math.Min(line.Length, end + 1)).TrimStart();
            }
            return words;
        }
    }
}
