using System;
using Xamarin.Forms;
using BrileBex.Models;
using BrileBex.Converters;


namespace BrileBex.Views
{
    public partial class TransportJobDetail : ContentPage
    {
        #region Constructors
        public TransportJobDetail()
        {
            InitializeComponent();
        }
        #endregion

        #region Layout
        /// <summary>
        /// Builds the page in code: a 12-row auto-height grid of caption/value pairs (column 0
        /// caption, column 1 value), then a divider and the action buttons. Rows 0-11 must match
        /// the AddToGrid row indexes.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("cnvDateConverter", new DateConverter());
            Title = "Job Detail";

            TransportJobDetailGrid = new Grid
            {
                Margin = new Thickness(20, 10, 20, 5),
                RowSpacing = 0
            };
            for (int row = 0; row < 12; row++)
            {
                TransportJobDetailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            TransportJobDetailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            TransportJobDetailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            AddToGrid(CreateCaption("Patient:", "PatientVisibilty"), 0, 0);
            AddToGrid(CreateValue("PatientName", "PatientVisibilty", true), 1, 0);

            AddToGrid(CreateCaption("MRN:", "MRNVisibility"), 0, 1);
            AddToGrid(CreateValue("MRN", "MRNVisibility", true), 1, 1);

            AddToGrid(CreateCaption("DOB:", "DOBVisibility"), 0, 2);
            AddToGrid(CreateValue("DateBirth", "DOBVisibility", false, (IValueConverter)Resources["cnvDateConverter"]), 1, 2);

            AddToGrid(CreateCaption("Request:", null), 0, 3);
            AddToGrid(CreateValue("TransportTypDesc", null, true), 1, 3);

            AddToGrid(CreateCaption("Status:", null), 0, 4);
            AddToGrid(CreateValue("StatusDescription", null, true), 1, 4);

            AddToGrid(CreateCaption("Type:", null), 0, 5);
            AddToGrid(CreateValue("TransportRequestTypDescript", null, false), 1, 5);

            AddToGrid(CreateCaption("From:", null), 0, 6);
            AddToGrid(CreateValue("FromLocn", null, true), 1, 6);

            AddToGrid(CreateCaption("To:", null), 0, 7);
            AddToGrid(CreateValue("ToLocn", null, true), 1, 7);

            MOTLabel = CreateCaption("MOT:", "MOTVisibility");
            AddToGrid(MOTLabel, 0, 8);
            MOTInformation = CreateValue("ModeOfTransportDescript", "MOTVisibility", true);
            AddToGrid(MOTInformation, 1, 8);

            AddToGrid(CreateCaption("Priority:", null), 0, 9);
            var priorityLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            HighPriority = new Image { Source = "small_flag_important.png" };
            HighPriority.SetBinding(VisualElement.IsVisibleProperty, "IsHighOrStatPriority");
            priorityLayout.Children.Add(HighPriority);
            priorityLayout.Children.Add(CreateValue("PriorityDescription", null, true));
            AddToGrid(priorityLayout, 1, 9);

            JobPropertiesForDisplayLabel = CreateCaption("Properties:", "ProperitiesVisibility");
            AddToGrid(JobPropertiesForDisplayLabel, 0, 10);
            JobPropertiesForDisplayInformation = CreateValue("JobPropertiesForDisplay", "ProperitiesVisibility", true);
            AddToGrid(JobPropertiesForDisplayInformation, 1, 10);

            PersonnelListForDisplayLabel = CreateCaption("Personnel:", "PersonnelVisibility");
            PersonnelListForDisplayLabel.VerticalTextAlignment = TextAlignment.Start;
            AddToGrid(PersonnelListForDisplayLabel, 0, 11);
            PersonnelListForDisplayInformation = CreateValue("PersonnelListForDisplay", "PersonnelVisibility", true);
            AddToGrid(PersonnelListForDisplayInformation, 1, 11);

            var pageLayout = new StackLayout { BackgroundColor = Color.FromHex("#E3E3E3") };
            pageLayout.Children.Add(new NoConnection());
            pageLayout.Children.Add(TransportJobDetailGrid);
            pageLayout.Children.Add(new Label
            {
                BackgroundColor = Color.FromHex("#999999"),
                Margin = new Thickness(0),
                HeightRequest = 2
            });

            Scan = CreateActionButton("Scan", "Scan", Scan_Clicked, false);
            pageLayout.Children.Add(Scan);
            InProgress = CreateActionButton("In Progress", "InProgress", InProgress_Clicked, true);
            pageLayout.Children.Add(InProgress);
            Complete = CreateActionButton("Complete", "Complete", Complete_Clicked, true);
            pageLayout.Children.Add(Complete);
            Delay = CreateActionButton("Delay", "Delay", Delay_Clicked, true);
            pageLayout.Children.Add(Delay);
            Cancel = CreateActionButton("Cancel Job", "Cancel", Cancel_Clicked, true);
            pageLayout.Children.Add(Cancel);

            Content = new ContentView
            {
                Content = new ScrollView { Content = pageLayout }
            };
        }

        /// <summary>
        /// Column comes before row here, the reverse of some Grid.Children.Add overloads.
        /// </summary>
        private void AddToGrid(View view, int column, int row)
        {
            Grid.SetColumn(view, column);
            Grid.SetRow(view, row);
            TransportJobDetailGrid.Children.Add(view);
        }

        private static Label CreateCaption(string text, string visibilityPath)
        {
            var label = new Label
            {
                Text = text,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                FontSize = 16,
                VerticalTextAlignment = TextAlignment.Center
            };
            if (visibilityPath != null)
            {
                label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            }
            return label;
        }

        /// <summary>
        /// Text binds to path on the page's BindingContext; converter is passed through to the
        /// Binding.
        /// </summary>
        private static Label CreateValue(string path, string visibilityPath, bool wordWrap, IValueConverter converter = null)
        {
            var label = new Label
            {
                TextColor = Color.Black,
                FontSize = 16,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, new Binding(path, converter: converter));
            if (wordWrap)
            {
                label.LineBreakMode = LineBreakMode.WordWrap;
            }
            if (visibilityPath != null)
            {
                label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            }
            return label;
        }

        private static Button CreateActionButton(string text, string visibilityPath, EventHandler clicked, bool bindEnabled)
        {
            var button = new Button
            {
                FontSize = 26,
                BackgroundColor = Color.FromHex("#136E77"),
                Margin = new Thickness(20, 0, 20, 0),
                Text = text,
                TextColor = Color.White,
                BorderColor = Color.Black,
                HeightRequest = 75
            };
            button.Clicked += clicked;
            // Every button's visibility is bound, so visibilityPath must not be null here.
            button.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            // Scan is created with bindEnabled false, so only its visibility follows the bound job
            // state.
            if (bindEnabled)
            {
                button.SetBinding(VisualElement.IsEnabledProperty, "ButtonEnabled");
            }
            return button;
        }
        #endregion
    }
}
