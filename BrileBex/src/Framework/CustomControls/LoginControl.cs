/*
 * Builds the sign-in screen in code and lets the hosting page work it only through this class. The
 * constructor creates every child, hooks their native events and assembles them in one vertical
 * stack, so the get-only control properties are never null afterwards. Each event is raised again
 * with this control as the sender. Most other public properties read or write a child's own
 * property directly, so nothing is stored twice. The one bindable property, IsLoginEnabled, pushes
 * its value onto the Login button.
 */
using System;
using Xamarin.Forms;

namespace Cylavia.CC.EMF.Framework.CustomControls
{
    /// <summary>
    /// The framework's sign-in screen: a title, user name and password entries, a remember-me
    /// switch, the Login button, the app version, a settings link, a legal notice link and a
    /// copyright line. The page styles the parts and listens to the events.
    /// </summary>
    public class LoginControl : ContentView
    {
        /// <summary>An entry whose validation border has rounded corners.</summary>
        public class ValidationEntry : Entry
        {
            public float ValidationCornerRadius { get; set; }
        }

        /// <summary>
        /// A button whose background runs from the start to the stop colour (hex strings); plain
        /// Forms draws the start colour.
        /// </summary>
        public class GradientButton : Button
        {
            private string gradientColorStart;

            public string GradientColorStart
            {
                get { return gradientColorStart; }
                set
                {
                    gradientColorStart = value;
                    // Setting the start colour also parses it into BackgroundColor, so the button
                    // shows that colour even where nothing draws the gradient.
                    BackgroundColor = Color.FromHex(value);
                }
            }

            /// <summary>
            /// Only the start setter touches BackgroundColor, so setting the stop colour alone
            /// changes nothing the plain button draws.
            /// </summary>
            public string GradientColorStop { get; set; }
        }

        /// <summary>
        /// The default is false. The callback is the only place that writes the button's IsEnabled,
        /// and Forms runs it only when the stored value actually changes.
        /// </summary>
        public static readonly BindableProperty IsLoginEnabledProperty = BindableProperty.Create(
            nameof(IsLoginEnabled), typeof(bool), typeof(LoginControl), false,
            propertyChanged: (control, oldValue, newValue) => ((LoginControl)control).LoginButtonControl.IsEnabled = (bool)newValue);

        private readonly Label appVersionLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
        private readonly Label settingsLink = new Label { HorizontalTextAlignment = TextAlignment.Center, TextDecorations = TextDecorations.Underline };
        private readonly Label legalNoticeLink = new Label { HorizontalTextAlignment = TextAlignment.Center, TextDecorations = TextDecorations.Underline };
        private readonly StackLayout bottom = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };

        /// <summary>
        /// Every event below passes this LoginControl as the sender, not the inner entry, switch,
        /// button or label.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> OnUserNameChanged;
        public event EventHandler<TextChangedEventArgs> OnPasswordChanged;
        public event Action<object, bool> OnKeepLoggedInToggled;
        /// <summary>Raised by the Login button with the sender, user name, password and a fourth value this control leaves null.</summary>
        public event Action<object, string, string, string> OnLogin;
        public event EventHandler OnSettingsTapped;
        public event EventHandler OnLegalNoticeTapped;

        public LoginControl()
        {
            PageTitle = new Label { FontSize = 28, HorizontalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 60, 0, 20) };
            UserNameControl = new ValidationEntry();
            PasswordControl = new ValidationEntry { IsPassword = true };
            KeepLoggedInControl = new Switch();
            KeepLoggedInLabelControl = new Label { Text = "Remember Me", VerticalTextAlignment = TextAlignment.Center };
            RememberMe = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { KeepLoggedInControl, KeepLoggedInLabelControl } };
            LoginButtonControl = new GradientButton { Text = "Login", TextColor = Color.White };
            CopyrightLabel1 = new Label { FontSize = 12, HorizontalTextAlignment = TextAlignment.Center };

            // The entry's TextChangedEventArgs, with its old and new text, are passed on
            // unchanged.
            UserNameControl.TextChanged += (sender, e) => OnUserNameChanged?.Invoke(this, e);
            PasswordControl.TextChanged += (sender, e) => OnPasswordChanged?.Invoke(this, e);
            KeepLoggedInControl.Toggled += (sender, e) => OnKeepLoggedInToggled?.Invoke(this, e.Value);
            // UserName and Password are read from the entries at the moment of the click, so the
            // handler gets whatever text is in them then.
            LoginButtonControl.Clicked += (sender, e) => OnLogin?.Invoke(this, UserName, Password, null);
            // Labels have no click event, so tap recognizers turn taps on the two link labels into
            // OnSettingsTapped and OnLegalNoticeTapped.
            var settingsTap = new TapGestureRecognizer();
            settingsTap.Tapped += (sender, e) => OnSettingsTapped?.Invoke(this, EventArgs.Empty);
            settingsLink.GestureRecognizers.Add(settingsTap);
            var legalNoticeTap = new TapGestureRecognizer();
            legalNoticeTap.Tapped += (sender, e) => OnLegalNoticeTapped?.Invoke(this, EventArgs.Empty);
            legalNoticeLink.GestureRecognizers.Add(legalNoticeTap);

            bottom.Children.Add(settingsLink);
            bottom.Children.Add(legalNoticeLink);
            bottom.Children.Add(CopyrightLabel1);
            // The children appear top to bottom in this order. The 30-unit horizontal padding
            // applies to all of them.
            Content = new StackLayout
            {
                Padding = new Thickness(30, 0),
                Children = { PageTitle, UserNameControl, PasswordControl, RememberMe, LoginButtonControl, appVersionLabel, bottom }
            };
        }

        public Label PageTitle { get; }
        public ValidationEntry UserNameControl { get; }
        public ValidationEntry PasswordControl { get; }
        public Switch KeepLoggedInControl { get; }
        public Label KeepLoggedInLabelControl { get; }
        /// <summary>The remember-me row: the switch and its label.</summary>
        public StackLayout RememberMe { get; }
        public GradientButton LoginButtonControl { get; }
        public Label CopyrightLabel1 { get; }

        /// <summary>
        /// These pass straight through to the entry and the switch. Writing UserName changes the
        /// entry's text, which raises TextChanged and therefore OnUserNameChanged.
        /// </summary>
        public string UserName { get => UserNameControl.Text; set => UserNameControl.Text = value; }
        public string Password { get => PasswordControl.Text; set => PasswordControl.Text = value; }
        public bool KeepLoggedIn { get => KeepLoggedInControl.IsToggled; set => KeepLoggedInControl.IsToggled = value; }

        public bool IsLoginEnabled
        {
            get { return (bool)GetValue(IsLoginEnabledProperty); }
            set { SetValue(IsLoginEnabledProperty, value); }
        }

        public Color TitleTextColor { get => PageTitle.TextColor; set => PageTitle.TextColor = value; }
        public Color RememberMeTextColor { get => KeepLoggedInLabelControl.TextColor; set => KeepLoggedInLabelControl.TextColor = value; }

        /// <summary>
        /// The getter reads only the user name entry. The setter writes both entries, so the two
        /// agree only while colours are set through this property.
        /// </summary>
        public Color EntryTextColor
        {
            get => UserNameControl.TextColor;
            set => UserNameControl.TextColor = PasswordControl.TextColor = value;
        }

        /// <summary>
        /// Like EntryTextColor: the getter reads the user name entry only, and the setter writes
        /// both entries.
        /// </summary>
        public Color EntryBackgroundColor
        {
            get => UserNameControl.BackgroundColor;
            set => UserNameControl.BackgroundColor = PasswordControl.BackgroundColor = value;
        }

        public string UsernamePlaceholder { get => UserNameControl.Placeholder; set => UserNameControl.Placeholder = value; }
        public Color UsernamePlaceholderTextColor { get => UserNameControl.PlaceholderColor; set => UserNameControl.PlaceholderColor = value; }
        public string PasswordPlaceholder { get => PasswordControl.Placeholder; set => PasswordControl.Placeholder = value; }
        public Color PasswordPlaceholderTextColor { get => PasswordControl.PlaceholderColor; set => PasswordControl.PlaceholderColor = value; }

        public string AppVersionLabelText { get => appVersionLabel.Text; set => appVersionLabel.Text = value; }
        public Color AppVersionLabelFontColor { get => appVersionLabel.TextColor; set => appVersionLabel.TextColor = value; }
        public double AppVersionLabelFontSize { get => appVersionLabel.FontSize; set => appVersionLabel.FontSize = value; }
        /// <summary>LoginPage treats a hidden version as a web service that could not be reached.</summary>
        public bool IsVisibleAppVersion { get => appVersionLabel.IsVisible; set => appVersionLabel.IsVisible = value; }

        public string SettingsLinkText { get => settingsLink.Text; set => settingsLink.Text = value; }
        public bool IsVisibleSettingsButton { get => settingsLink.IsVisible; set => settingsLink.IsVisible = value; }
        public string LegalNoticeText { get => legalNoticeLink.Text; set => legalNoticeLink.Text = value; }
        public bool IsVisibleLegalNoticeLink { get => legalNoticeLink.IsVisible; set => legalNoticeLink.IsVisible = value; }
        public bool IsVisibleLegalNoticeInfo { get => CopyrightLabel1.IsVisible; set => CopyrightLabel1.IsVisible = value; }
        /// <summary>
        /// HeightRequest keeps the Forms default of -1, which means no requested height, until a
        /// value is set here.
        /// </summary>
        public double LoginScreenBottomHeight { get => bottom.HeightRequest; set => bottom.HeightRequest = value; }
    }
}
