using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrileBex.Common;
using BrileBex.Models.APFMFA;

namespace BrileBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobList : ContentPage
    {
        public JobList()
        {
            InitializeComponent();
            // InitializeComponent has to run first, because it creates JobListView, which
            // CreateListView writes to.
            CreateListView();
        }

        #region Methods

        /// <summary>
        /// Builds the per-row template in code and assigns it to JobListView. That field comes from
        /// the XAML, so InitializeComponent must already have run.
        /// </summary>
        public void CreateListView()
        {
            // The template is a factory, and the ListView calls it once per cell it needs, so row
            // views are never shared between cells.
            var dataTemplate = new DataTemplate(() =>
            {
                Grid gridListView = new Grid {Margin = new Thickness(20, 10, 20, 0)};
                // Every call to this factory builds a fresh Grid, labels and images, so each cell
                // gets its own controls and the bindings resolve against that cell's item.
                gridListView.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("35")});
                // The three Auto columns hold the location, the isolation flag and the priority
                // flag. Each one sizes to its content, so a flag takes no width when it is hidden.
                gridListView.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")});
                gridListView.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")});
                gridListView.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")});
                Label laBTOLoc = new Label { StyleId = "BTOLocation" };
                Grid.SetColumn(laBTOLoc, 0);
                Grid.SetRow(laBTOLoc, 0);
                laBTOLoc.SetBinding(Label.TextProperty, new Binding("BtoLocation"));
                laBTOLoc.TextColor = Color.Black;
                laBTOLoc.FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold");
                laBTOLoc.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18");
                laBTOLoc.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                // The location cell is Auto width, so truncation only cuts it off when the row
                // runs out of horizontal space.
                laBTOLoc.LineBreakMode = LineBreakMode.TailTruncation;
                gridListView.Children.Add(laBTOLoc);
                Image isIco = new Image { StyleId = "IsolationIcon", Source = "flag_warning.png"};
                Grid.SetColumn(isIco, 1);
                // Bound to the item's HasIsolation, so the warning flag shows only for items where
                // that value is true.
                isIco.SetBinding(Image.IsVisibleProperty, "HasIsolation");
                gridListView.Children.Add(isIco);
                Image priIco = new Image { StyleId = "HighPriority", Source = "flag_important.png"};
                Grid.SetColumn(priIco, 2);
                priIco.SetBinding(Image.IsVisibleProperty, "IsHighOrStatPriority");
                gridListView.Children.Add(priIco);
                // Each color component is a fraction from 0 to 1, so about 0.89 gives a light grey
                // behind the whole entry.
                StackLayout sBox = new StackLayout { StyleId = "JobListStack", BackgroundColor = new Color(0.8901960849761963d, 0.8901960849761963d, 0.8901960849761963d, 1d), Margin = new Thickness(4d, 4d, 4d, 4d) };
                sBox.Children.Add(gridListView);
                // The divider is a 2-unit-high Label used only for its background colour. The
                // 15-unit side margins keep it inside the card's edges.
                Label bv = new Label { BackgroundColor = new Color(0.6000000238418579d, 0.6000000238418579d, 0.6000000238418579d, 1d), HeightRequest = 2d, Margin = new Thickness(15d, 0d, 15d, 0d) };
                sBox.Children.Add(bv);
                // Two fixed 25-unit rows. The first holds the status and the second holds the
                // type, with the caption in column 0 and the value in column 1.
                Grid gridInfo = new Grid {Margin = new Thickness(20, 0, 20, 10)};
                gridInfo.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25")});
                gridInfo.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25")});
                gridInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")});
                gridInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")});
                //Status Label
                Label laStatus = new Label { Text = "Status:" };
                Grid.SetColumn(laStatus, 0);
                Grid.SetRow(laStatus, 0);
                laStatus.FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold");
                laStatus.TextColor = Color.Black;
                laStatus.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18");
                laStatus.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                laStatus.Margin = new Thickness(0d, 0d, 0d, 0d);
                gridInfo.Children.Add(laStatus);
                //Status Value
                Label laStatusVal = new Label();
                Grid.SetColumn(laStatusVal, 1);
                Grid.SetRow(laStatusVal, 0);
                laStatusVal.SetBinding(Label.TextProperty, "WkflowStatDescript");
                laStatusVal.TextColor = Color.Black;
                laStatusVal.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18");
                laStatusVal.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                laStatusVal.Margin = new Thickness(0d, 0d, 0d, 0d);
                laStatusVal.LineBreakMode = LineBreakMode.TailTruncation;
                gridInfo.Children.Add(laStatusVal);
                //Type Label
                Label laType = new Label { Text = "Type:" };
                Grid.SetColumn(laType, 0);
                Grid.SetRow(laType, 1);
                laType.FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold");
                laType.TextColor = Color.Black;
                laType.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18");
                laType.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                // The -2 top margin pulls the Type row 2 units up, closer to the Status row above
                // it.
                laType.Margin = new Thickness(0d, -2d, 0d, 0d);
                gridInfo.Children.Add(laType);
                //Type val,
                Label laTypeVal = new Label();
                Grid.SetColumn(laTypeVal, 1);
                Grid.SetRow(laTypeVal, 1);
                laTypeVal.SetBinding(Label.TextProperty, "CleanType");
                laTypeVal.TextColor = Color.Black;
                laTypeVal.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18");
                laTypeVal.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                laTypeVal.Margin = new Thickness(0d, -2d, 0d, 0d);
                laTypeVal.LineBreakMode = LineBreakMode.TailTruncation;
                gridInfo.Children.Add(laTypeVal);

                sBox.Children.Add(gridInfo);
                // The StackLayout becomes the cell's root view, so the grey card, the divider and
                // both grids scroll together as one entry.
                return new ViewCell{View = sBox};
            });
            // Setting ItemTemplate here means the template replaces any item template set in the
            // XAML.
            JobListView.ItemTemplate = dataTemplate;
        }

        #endregion
    }
}
