// Stand-in for Xamarin.Forms.Platform.Android's popup manager: a page's alerts, action sheets and
// prompts (sent through MessagingCenter) become dialogs on the phone's screen, answered there.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class PopupManager : IDisposable
    {
        /// <summary>
        /// Only alerts, action sheets and prompts are subscribed, with no busy signal, so a page's
        /// IsBusy shows no progress indicator, whereas Forms on Android shows one. Every sending
        /// page is served here, with no check that it belongs to this activity's context.
        /// </summary>
        internal PopupManager()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, OnAlert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, OnActionSheet);
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, OnPrompt);
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
        }

        private static void OnAlert(Page sender, AlertArguments arguments)
        {
            var popup = new Popup(arguments.Title, arguments.Message, () => arguments.SetResult(false));
            if (arguments.Accept != null)
                popup.Buttons.Add(Tuple.Create<string, Action<string>>(arguments.Accept, text => arguments.SetResult(true)));
            popup.Buttons.Add(Tuple.Create<string, Action<string>>(arguments.Cancel, text => arguments.SetResult(false)));
            popup.Show();
        }

        private static void OnActionSheet(Page sender, ActionSheetArguments arguments)
        {
            var popup = new Popup(arguments.Title, null, () => arguments.SetResult(arguments.Cancel));
            var buttons = (arguments.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { arguments.Destruction, arguments.Cancel });
            foreach (var button in buttons.Where(b => b != null))
                popup.Buttons.Add(Tuple.Create<string, Action<string>>(button, text => arguments.SetResult(button)));
            popup.Show();
        }

        private static void OnPrompt(Page sender, PromptArguments arguments)
        {
            var popup = new Popup(arguments.Title, arguments.Message, () => arguments.SetResult(null))
            {
                Field = arguments.InitialValue ?? "",
                Placeholder = arguments.Placeholder,
                MaxLength = arguments.MaxLength,
            };
            popup.Buttons.Add(Tuple.Create<string, Action<string>>(arguments.Accept, text => arguments.SetResult(text)));
            popup.Buttons.Add(Tuple.Create<string, Action<string>>(arguments.Cancel, text => arguments.SetResult(null)));
            popup.Show();
        }
    }

    /// <summary>An alert dialog: a title, a message, an optional text field and buttons.</summary>
    internal sealed class Popup : Dialog
    {
        private readonly string title;
        private readonly string message;
        private readonly Action cancelled;

        internal Popup(string title, string message, Action cancelled)
            : base(Forms.Context)
        {
            this.title = title;
            this.message = message;
            this.cancelled = cancelled;
        }

        internal List<Tuple<string, Action<string>>> Buttons { get; } = new List<Tuple<string, Action<string>>>();

        /// <summary>The prompt's text, or null for a dialog without a text field.</summary>
        internal string Field { get; set; }

        internal string Placeholder { get; set; }

        internal int MaxLength { get; set; } = -1;

        internal override string Text
        {
            get
            {
                var text = new StringBuilder();
                if (!string.IsNullOrEmpty(title))
                    text.AppendLine("| " + title);
                if (!string.IsNullOrEmpty(message))
                    text.AppendLine("| " + message.Replace("\n", "\n| "));
                if (Field != null)
                    text.AppendLine("| [entry: " + (Field.Length > 0 || string.IsNullOrEmpty(Placeholder) ? Field : "(" + Placeholder + ")") + "]");
                text.Append("| " + string.Join("  ", Buttons.Select(b => "[" + b.Item1 + "]")));
                return text.ToString();
            }
        }

        /// <summary>
        /// A button's text presses that button. In a prompt any other text is typed into the field
        /// and accepted.
        /// </summary>
        internal override bool Answer(string reply)
        {
            reply = reply.Trim();
            var button = Buttons.FirstOrDefault(b => string.Equals(b.Item1, reply, StringComparison.OrdinalIgnoreCase));
            if (button == null && reply.Length == 0 && Buttons.Count == 1)
                button = Buttons[0];
            if (button == null && Field != null)
            {
                Field = MaxLength >= 0 && reply.Length > MaxLength ? reply.Substring(0, MaxLength) : reply;
                button = Buttons[0];
            }
            if (button == null)
                return false;
            Dismiss();
            button.Item2(Field);
            return true;
        }

        internal override void Cancel()
        {
            Dismiss();
            cancelled();
        }
    }
}
