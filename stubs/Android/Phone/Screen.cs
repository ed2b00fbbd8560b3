// Part of the phone stand-in (the device): the text screen. It reads the Forms element tree of the
// page on top and writes each visible view as a line (see DESIGN: "The device's text screen"), and
// keeps what a command can reach: entries, switches, pickers, list rows and tappable things.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace AndroidDevice
{
    internal sealed class Screen
    {
        private readonly StringBuilder text = new StringBuilder();

        internal List<InputView> Entries { get; } = new List<InputView>();

        internal List<VisualElement> Switches { get; } = new List<VisualElement>();

        internal List<Picker> Pickers { get; } = new List<Picker>();

        internal List<Row> Rows { get; } = new List<Row>();

        internal List<Target> Taps { get; } = new List<Target>();

        internal List<ListView> Lists { get; } = new List<ListView>();

        /// <summary>The flyout (master-detail) page on screen, if any.</summary>
        internal FlyoutPage Flyout { get; private set; }

        internal string Text => text.ToString();

        internal static Screen Read(Page top)
        {
            var screen = new Screen();
            if (top != null)
                screen.ShowPage(top);
            return screen;
        }

        private void ShowPage(Page top)
        {
            var chain = new List<Page>();
            NavigationPage navigation = null;
            bool menuOpen = false;
            for (var page = top; page != null;)
            {
                chain.Add(page);
                if (page is FlyoutPage flyout)
                {
                    Flyout = Flyout ?? flyout;
                    menuOpen = flyout.IsPresented;
                    page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                }
                else if (page is NavigationPage nav)
                {
                    navigation = nav;
                    page = nav.CurrentPage;
                }
                else if (page is IPageContainer<Page> container)
                {
                    page = container.CurrentPage;
                }
                else
                {
                    page = null;
                }
            }
            var leaf = chain[chain.Count - 1];

            var head = new StringBuilder("==");
            if (menuOpen)
                head.Append(" menu ==");
            else if (navigation != null && NavigationPage.GetHasNavigationBar(leaf) && !string.IsNullOrEmpty(leaf.Title))
                head.Append(" " + leaf.Title + " ==");
            if (navigation != null && navigation.StackDepth > 1)
                head.Append("  (back)");
            else if (Flyout != null && !menuOpen)
                head.Append("  (menu)");
            text.AppendLine(head.ToString());

            var toolbar = new List<string>();
            if (!menuOpen)
            {
                foreach (var item in chain.SelectMany(p => p.ToolbarItems))
                {
                    var name = !string.IsNullOrEmpty(item.Text) ? item.Text : ImageName(item.IconImageSource);
                    toolbar.Add("[toolbar: " + name + (item.IsEnabled ? "" : " (disabled)") + "]");
                    Taps.Add(new Target(name, () => ((IMenuItemController)item).Activate(), item.IsEnabled));
                }
            }
            if (toolbar.Count > 0)
                text.AppendLine(string.Join("  ", toolbar));
            if (leaf.IsBusy)
                text.AppendLine("(busy)");

            var lines = new List<string>();
            Walk(leaf, lines, null, null, menuOpen);
            foreach (var line in lines)
                text.AppendLine(line);
        }

        /// <summary>
        /// Writes an element's visible views as lines. tap is the nearest tap gesture above it (its
        /// labels and images are links), menu is true inside the open flyout (its rows are tappable
        /// by their text).
        /// </summary>
        private void Walk(Element element, List<string> lines, TapGestureRecognizer tap, View tapView, bool menu)
        {
            if (element is VisualElement visual && (!visual.IsVisible || visual.Opacity <= 0))
                return;
            if (element is View view)
            {
                var gesture = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (gesture != null)
                {
                    tap = gesture;
                    tapView = view;
                }
            }

            switch (element)
            {
                case ListView list:
                    ShowList(list, lines, menu);
                    return;
                case Label label:
                    var labelText = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrWhiteSpace(labelText))
                        lines.Add(Link(labelText.Trim(), tap, tapView));
                    return;
                case Image image:
                    var imageName = ImageName(image.Source);
                    if (imageName != null)
                        lines.Add(tap != null ? Link("<" + imageName + ">", tap, tapView) : "<" + imageName + ">");
                    return;
                case Button button:
                    var buttonName = !string.IsNullOrEmpty(button.Text) ? button.Text : ImageName(button.ImageSource) ?? "button";
                    lines.Add("[button: " + buttonName + (button.IsEnabled ? "" : " (disabled)") + "]");
                    Taps.Add(new Target(buttonName, () => ((IButtonController)button).SendClicked(), button.IsEnabled));
                    return;
                case ImageButton imageButton:
                    var imageButtonName = ImageName(imageButton.Source) ?? "button";
                    lines.Add("[button: " + imageButtonName + (imageButton.IsEnabled ? "" : " (disabled)") + "]");
                    Taps.Add(new Target(imageButtonName, () => ((IButtonController)imageButton).SendClicked(), imageButton.IsEnabled));
                    return;
                case InputView input:
                    Entries.Add(input);
                    lines.Add("[entry " + Entries.Count + ": " + Shown(input) + (input.IsEnabled ? "" : " (disabled)") + "]");
                    return;
                case Switch toggle:
                    Switches.Add(toggle);
                    lines.Add("[switch " + Switches.Count + ": " + (toggle.IsToggled ? "on" : "off") + (toggle.IsEnabled ? "" : " (disabled)") + "]");
                    return;
                case CheckBox check:
                    Switches.Add(check);
                    lines.Add("[switch " + Switches.Count + ": " + (check.IsChecked ? "on" : "off") + (check.IsEnabled ? "" : " (disabled)") + "]");
                    return;
                case Picker picker:
                    Pickers.Add(picker);
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                    lines.Add("[picker " + Pickers.Count + ": " + picker.Title + " = " + selected + (picker.IsEnabled ? "" : " (disabled)") + "]");
                    if (picker.IsEnabled && picker.Items.Count > 0)
                        lines.Add("    " + string.Join(" | ", picker.Items.Select((item, i) => i + " " + item)));
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        lines.Add("(busy)");
                    return;
                case BoxView _:
                    return;
                case Grid grid:
                    var rows = grid.Children.Where(v => !Collapsed(grid, v)).GroupBy(Grid.GetRow).OrderBy(g => g.Key);
                    foreach (var row in rows)
                        Inline(row.OrderBy(Grid.GetColumn), lines, tap, tapView, menu);
                    return;
                case StackLayout stack when stack.Orientation == StackOrientation.Horizontal:
                    Inline(stack.Children, lines, tap, tapView, menu);
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, lines, tap, tapView, menu);
        }

        /// <summary>Views side by side share a line when each of them takes one line.</summary>
        private void Inline(IEnumerable<View> views, List<string> lines, TapGestureRecognizer tap, View tapView, bool menu)
        {
            var parts = new List<List<string>>();
            foreach (var view in views)
            {
                var part = new List<string>();
                Walk(view, part, tap, tapView, menu);
                if (part.Count > 0)
                    parts.Add(part);
            }
            if (parts.All(p => p.Count == 1))
            {
                if (parts.Count > 0)
                    lines.Add(string.Join("  ", parts.Select(p => p[0])));
            }
            else
            {
                lines.AddRange(parts.SelectMany(p => p));
            }
        }

        private void ShowList(ListView list, List<string> lines, bool menu)
        {
            Lists.Add(list);
            ShowHeader(list.Header, list.HeaderElement, lines, menu);
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < items.Count; g++)
                {
                    var group = ((ITemplatedItemsList<Cell>)items).GetGroup(g);
                    var header = group.HeaderContent != null ? CellText(group.HeaderContent, menu) : null;
                    if (!string.IsNullOrEmpty(header))
                        lines.Add("-- " + header + " --");
                    for (var i = 0; i < group.Count; i++)
                        AddRow(list, g, i, group[i], lines, menu);
                }
            }
            else
            {
                for (var i = 0; i < items.Count; i++)
                    AddRow(list, 0, i, items[i], lines, menu);
            }
            ShowHeader(list.Footer, list.FooterElement, lines, menu);
            if (list.IsRefreshing)
                lines.Add("(refreshing)");
        }

        private void ShowHeader(object header, Element element, List<string> lines, bool menu)
        {
            if (element != null)
                Walk(element, lines, null, null, menu);
            else if (header is string title && !string.IsNullOrWhiteSpace(title))
                lines.Add(title);
        }

        private void AddRow(ListView list, int group, int index, Cell cell, List<string> lines, bool menu)
        {
            var row = new Row(list, group, index, cell);
            Rows.Add(row);
            var rowText = CellText(cell, menu);
            var actions = cell.ContextActions.Count > 0 ? "  (swipe: " + string.Join(", ", cell.ContextActions.Select(a => a.Text)) + ")" : "";
            lines.Add("row " + Rows.Count + ": " + rowText + (cell.IsEnabled ? "" : " (disabled)") + actions);
            if (menu)
                Taps.Add(new Target(rowText, row.Tap, cell.IsEnabled));
        }

        private string CellText(Cell cell, bool menu)
        {
            var parts = new List<string>();
            switch (cell)
            {
                case ViewCell viewCell:
                    if (viewCell.View != null)
                        Walk(viewCell.View, parts, null, null, menu);
                    break;
                case TextCell textCell:
                    if (textCell is ImageCell imageCell && ImageName(imageCell.ImageSource) != null)
                        parts.Add("<" + ImageName(imageCell.ImageSource) + ">");
                    parts.Add(textCell.Text);
                    parts.Add(textCell.Detail);
                    break;
                case SwitchCell switchCell:
                    parts.Add(switchCell.Text);
                    parts.Add(switchCell.On ? "on" : "off");
                    break;
                case EntryCell entryCell:
                    parts.Add(entryCell.Label);
                    parts.Add(entryCell.Text);
                    break;
            }
            return string.Join(" | ", parts.Where(p => !string.IsNullOrWhiteSpace(p)));
        }

        private string Link(string name, TapGestureRecognizer tap, View tapView)
        {
            if (tap == null)
                return name;
            Taps.Add(new Target(name, () => tap.SendTapped(tapView), tapView.IsEnabled));
            return "[link: " + name + "]";
        }

        /// <summary>A view whose grid rows or columns are all 0 high or wide: a phone gives it no room.</summary>
        private static bool Collapsed(Grid grid, View view)
        {
            bool Zero(GridLength length) => length.IsAbsolute && length.Value <= 0;
            int row = Grid.GetRow(view), column = Grid.GetColumn(view);
            return Enumerable.Range(row, Grid.GetRowSpan(view)).All(r => r < grid.RowDefinitions.Count && Zero(grid.RowDefinitions[r].Height))
                || Enumerable.Range(column, Grid.GetColumnSpan(view)).All(c => c < grid.ColumnDefinitions.Count && Zero(grid.ColumnDefinitions[c].Width));
        }

        private static string Shown(InputView input)
        {
            var value = input.Text ?? "";
            // A password shows here as one asterisk per character, while Android's password
            // transformation shows a dot for each character.
            if (input is Entry entry && entry.IsPassword)
                value = new string('*', value.Length);
            return value.Length == 0 && !string.IsNullOrEmpty(input.Placeholder) ? "(" + input.Placeholder + ")" : value;
        }

        /// <summary>
        /// An image's file name without extension (a "?" marks a file the app has no drawable for),
        /// its address, or "image" for one made from data.
        /// </summary>
        internal static string ImageName(ImageSource source)
        {
            if (source is FileImageSource file && !string.IsNullOrEmpty(file.File))
                return Path.GetFileNameWithoutExtension(file.File) + (ResourceManager.GetDrawableByName(file.File) != 0 ? "" : "?");
            if (source is UriImageSource uri)
                return uri.Uri?.ToString();
            return source != null && !source.IsEmpty ? "image" : null;
        }

        internal sealed class Target
        {
            internal Target(string name, Action activate, bool enabled)
            {
                Name = name;
                Activate = activate;
                Enabled = enabled;
            }

            internal string Name { get; }

            internal Action Activate { get; }

            internal bool Enabled { get; }
        }

        internal sealed class Row
        {
            internal Row(ListView list, int group, int index, Cell cell)
            {
                List = list;
                Group = group;
                Index = index;
                Cell = cell;
            }

            internal ListView List { get; }

            internal int Group { get; }

            internal int Index { get; }

            internal Cell Cell { get; }

            internal void Tap()
            {
                ((IListViewController)List).NotifyRowTapped(Group, Index, Cell);
            }
        }
    }
}
