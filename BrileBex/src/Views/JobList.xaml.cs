/*
 * Builds a job list page entirely in code and fills it from a JobsListViewModel. The hand-written
 * InitializeComponent lays out a no-connection header, a no-jobs label and three ListViews: a text
 * bed turnover list, a tile bed turnover list and a transport list, each bound to the view model's
 * item, selection and refresh properties. CreateListView then gives the text list its item
 * template. Each time the page appears or the toolbar refresh is tapped, DoProcessing checks Wi-Fi
 * and the account held on App, picks the title and which lists and headers to show by role and
 * check-in state, loads the jobs and toggles the empty-state footers and label. Errors from
 * loading are caught there and either shown as alerts or send the user back to a new login page.
 */
using Xamarin.Forms.Xaml;

namespace BrileBex.Views
{
    using Acr.UserDialogs;
    using BrileBex.Common;
    using BrileBex.Common.Dependencies;
    using BrileBex.Common.Exceptions;
    using BrileBex.Common.Helpers;
    using BrileBex.Common.Services;
    using BrileBex.ViewModels;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobList : ContentPage
    {
        /// <summary>
        /// Created in the constructor and used directly by DoProcessing; it is the same object that
        /// is set as BindingContext, so the list bindings and the code-side calls work on one view
        /// model.
        /// </summary>
        private JobsListViewModel jobsListViewModel;

        #region Members

        /// <summary>
        /// Reads the view model back through BindingContext; the as cast yields null whenever the
        /// binding context is not a JobsListViewModel.
        /// </summary>
        private JobsListViewModel VM
        {
            get { return BindingContext as JobsListViewModel; }
        }

        private MasterDetailPage theSuperPage;
        private NavigationPage theMainPage;

        /// <summary>
        /// Empty-state label that starts hidden; DoProcessing shows it when a load returns zero
        /// jobs, unless the multi-user condition at the end of that method hides it again.
        /// </summary>
        Label No_Jobs_Label;
        /// <summary>
        /// Text-row bed turnover list; its item template is assigned by CreateListView, not in
        /// InitializeComponent.
        /// </summary>
        ListView BTOList;
        /// <summary>
        /// Tile bed turnover list; DoProcessing shows either this list or BTOList, choosing this
        /// one only when the clean type icon tile setting is on.
        /// </summary>
        ListView BTOListIconView;
        /// <summary>
        /// Transport job list, made visible only for transporters and for the checked-in multi-user
        /// worklist.
        /// </summary>
        ListView TransportList;

        #endregion

        /// <summary>
        /// The list bindings created in InitializeComponent have no source until BindingContext is
        /// set at the end, because the child views inherit the page's binding context; they resolve
        /// at that point.
        /// </summary>
        public JobList()
        {

            this.InitializeComponent();
            // InitializeComponent has to run first, because it creates BTOList, which
            // CreateListView writes to.
            CreateListView();
            // Keeps a back button in the navigation bar, titled Back, when this page is pushed
            // onto a navigation stack.
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetBackButtonTitle(this, "Back");

            // The view model gets the app-wide data service and, on the next line, the page's
            // Navigation, so it can push pages itself.
            this.jobsListViewModel = new JobsListViewModel(App.DataService);
            this.jobsListViewModel.Navigation = this.Navigation;
            this.BindingContext = this.jobsListViewModel;
        }

        /// <summary>
        /// Builds the page in code rather than from XAML. Each list's Header and Footer start as
        /// empty strings: a ListView renders its HeaderTemplate or FooterTemplate only while Header
        /// or Footer is non-null, so DoProcessing later shows or hides these sections by switching
        /// between an empty string and null. All three lists bind RefreshCommand and IsRefreshing
        /// to the same view model properties, so a pull on any list drives one shared refresh
        /// state. TransportList recycles cells and binds its selection TwoWay, so a selection set
        /// in the view model also reaches the list; the bed turnover lists keep the property's
        /// default mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.Title = "JobList";

            BackgroundColor = Color.FromRgba(.4,.4,.4,1);

            var RefreshButton = new ToolbarItem
            {
                Icon = "refresh_white.png"
            };
            RefreshButton.Clicked += JobList_Refresh_Clicked;
            ToolbarItems.Add(RefreshButton);

            var _Header = new NoConnection();

            No_Jobs_Label = new Label
            {

                Margin = new Thickness(0, 150, 0, 0),
                BackgroundColor = Color.FromRgba(.4,.4,.4,1),
                FontSize = 20,
                TextColor = Color.LightGray,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = "No Assigned Jobs",
                IsVisible = false
            };

            BTOList = new ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorColor = Color.FromRgba(1,1,1,1),
                SeparatorVisibility = SeparatorVisibility.None,
                Header = "",
                Footer = "",
                BackgroundColor = Color.FromRgba(.4,.4,.4,1),
                Margin = new Thickness(0,0,0,0),
                IsPullToRefreshEnabled = true,
                HeaderTemplate = CreateBedTurnoverHeaderTemplate(),
                FooterTemplate = CreateNoJobsFooterTemplate()
            };
            BTOList.SetBinding(ListView.ItemsSourceProperty, "AllBTOItems");
            BTOList.SetBinding(ListView.SelectedItemProperty, "MySelectedItem");
            BTOList.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            BTOList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");

            BTOListIconView = new ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorColor = Color.FromRgba(1,1,1,1),
                SeparatorVisibility = SeparatorVisibility.None,
                Header = "",
                Footer = "",
                BackgroundColor = Color.FromRgba(.4,.4,.4,1),
                Margin = new Thickness(0,0,0,0),
                IsPullToRefreshEnabled = true,
                ItemTemplate = CreateBedTileTemplate(),
                HeaderTemplate = BedTurnoverHeaderTemplate,
                FooterTemplate = NoJobsFooterTemplate
            };
            BTOListIconView.SetBinding(ListView.ItemsSourceProperty, "AllBTOItems");
            BTOListIconView.SetBinding(ListView.SelectedItemProperty, "MySelectedItem");
            BTOListIconView.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            BTOListIconView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");

            TransportList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorColor = Color.FromRgba(1,1,1,1),
                SeparatorVisibility = SeparatorVisibility.None,
                Header = "",
                Footer = "",
                BackgroundColor = Color.FromRgba(.4,.4,.4,1),
                Margin = new Thickness(0,0,0,0),
                IsPullToRefreshEnabled = true,
                ItemTemplate = CreateTransportRowTemplate(),
                HeaderTemplate = CreateTransportHeaderTemplate(),
                FooterTemplate = CreateTransportFooterTemplate()
            };
            TransportList.SetBinding(ListView.ItemsSourceProperty, "AllTransportItems");
            TransportList.SetBinding(ListView.SelectedItemProperty, "MySelectedItem", BindingMode.TwoWay);
            TransportList.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            TransportList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");

            var stack = new StackLayout();

            stack.Children.Add(_Header);
            stack.Children.Add(No_Jobs_Label);
            stack.Children.Add(BTOList);
            stack.Children.Add(BTOListIconView);
            stack.Children.Add(TransportList);

            Content = stack;
        }

        #region Templates

        /// <summary>
        /// Returns a new DataTemplate on every read; BTOListIconView reads it once in
        /// InitializeComponent. The factory builds a white header with black text, the same content
        /// CreateBedTurnoverHeaderTemplate gives BTOList.
        /// </summary>
        private DataTemplate BedTurnoverHeaderTemplate
        {
            get
            {
                return new DataTemplate(() =>
                {
                    var grid = new Grid();
                    var label = new Label
                    {
                        Text = "Bed Turnover Jobs",
                        FontSize = 20,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        BackgroundColor = Color.White,
                        TextColor = Color.Black
                    };
                    grid.Children.Add(label);
                    return grid;
                });
            }
        }

        /// <summary>
        /// Footer content for BTOListIconView, rendered only while that list's Footer is non-null;
        /// it differs from CreateNoJobsFooterTemplate only in its StyleId.
        /// </summary>
        private DataTemplate NoJobsFooterTemplate
        {
            get
            {
                return new DataTemplate(() =>
                {
                    var grid = new Grid();
                    var label = new Label
                    {
                        StyleId = "No_Jobs_Footer_BTO_Icon",
                        Text = "No Assigned Jobs",
                        FontSize = 20,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        BackgroundColor = new Color(0.4, 0.4, 0.4, 1),
                        TextColor = Color.White,
                        IsVisible = true
                    };
                    grid.Children.Add(label);
                    return grid;
                });
            }
        }

        /// <summary>
        /// Header for BTOList; it renders only while BTOList.Header is non-null, which DoProcessing
        /// allows only in the multi-user worklist layout.
        /// </summary>
        private DataTemplate CreateBedTurnoverHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                var label = new Label
                {
                    Text = "Bed Turnover Jobs",
                    FontSize = 20,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    BackgroundColor = Color.White,
                    TextColor = Color.Black
                };
                grid.Children.Add(label);
                return grid;
            });
        }

        /// <summary>
        /// Footer for BTOList; DoProcessing sets BTOList.Footer to an empty string when the
        /// worklist has no bed turnover jobs, which makes this label appear. The hex value #666666
        /// is 102/255, or 0.4, on each channel, so it matches the 0.4 grey used elsewhere.
        /// </summary>
        private DataTemplate CreateNoJobsFooterTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                var label = new Label
                {
                    StyleId = "No_Jobs_Footer_BTO",
                    Text = "No Assigned Jobs",
                    FontSize = 20,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    BackgroundColor = Color.FromHex("#666666"),
                    TextColor = Color.White,
                    IsVisible = true
                };
                grid.Children.Add(label);
                return grid;
            });
        }

        /// <summary>
        /// Static because it reads no page state; shown above TransportList only while its Header
        /// is non-null, that is in the worklist layout.
        /// </summary>
        private static DataTemplate CreateTransportHeaderTemplate ()
        {
            return new DataTemplate (() =>
            {
                var grid = new Grid ();
                var label = new Label
                {
                    Text = "Transport Jobs",
                    FontSize = 20,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    BackgroundColor = Color.White,
                    TextColor = Color.Black
                };
                grid.Children.Add (label);
                return grid;
            });
        }

        /// <summary>
        /// Transport counterpart of the no-jobs footer; it appears when DoProcessing sets
        /// TransportList.Footer to an empty string after a worklist load returns zero transport
        /// jobs.
        /// </summary>
        private static DataTemplate CreateTransportFooterTemplate ()
        {
            return new DataTemplate (() =>
            {
                var grid = new Grid ();
                var label = new Label
                {
                    StyleId = "No_Jobs_Footer_Transport",
                    Text = "No Assigned Jobs",
                    FontSize = 20,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    BackgroundColor = new Color (0.4, 0.4, 0.4, 1),
                    TextColor = Color.White,
                    IsVisible = true
                };
                grid.Children.Add (label);
                return grid;
            });
        }

        /// <summary>
        /// Item template for BTOListIconView: a grey tile whose black frame is drawn by Labels that
        /// have only a background colour and fill the 2-unit rows and columns of the grid.
        /// </summary>
        private DataTemplate CreateBedTileTemplate()
        {
            return new DataTemplate(() =>
            {
                var BedTileStack = new StackLayout
                {
                    BackgroundColor = Color.FromRgb(227, 227, 227),
                    Margin = new Thickness(4, 4, 4, 4)
                };
                // A ViewCell's binding context is its row item from AllBTOItems, so this hides the
                // tile whenever that item's IsUseIconEnabled is false.
                BedTileStack.SetBinding(VisualElement.IsVisibleProperty, "IsUseIconEnabled");

                var tileGrid = new Grid { Margin = new Thickness(20, 10, 20, 10) };
                // Rows 0 and 3 are 2-unit frame lines; rows 1 and 2 size to the location line and
                // to the status and timer line.
                tileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });
                tileGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                tileGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                tileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });
                // Columns 0, 3 and 5 are 2-unit frame lines. The star columns share what is left
                // 2:2:1:1, so with 300 units left, columns 1 and 2 get 100 each and columns 4 and
                // 6 get 50 each.
                tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
                tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
                tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
                tileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var topLine = new Label { BackgroundColor = Color.Black };
                Grid.SetRow(topLine, 0);
                // A span of 6 covers columns 0 to 5, so the top and bottom lines stop before
                // column 6, where the priority flag sits outside the frame.
                Grid.SetColumnSpan(topLine, 6);
                tileGrid.Children.Add(topLine);

                var leftLine = new Label { BackgroundColor = Color.Black };
                Grid.SetColumn(leftLine, 0);
                Grid.SetRowSpan(leftLine, 4);
                tileGrid.Children.Add(leftLine);

                var middleLine = new Label { BackgroundColor = Color.Black };
                Grid.SetColumn(middleLine, 3);
                Grid.SetRowSpan(middleLine, 4);
                tileGrid.Children.Add(middleLine);

                var rightLine = new Label { BackgroundColor = Color.Black };
                Grid.SetColumn(rightLine, 5);
                Grid.SetRowSpan(rightLine, 4);
                tileGrid.Children.Add(rightLine);

                var BTOLocation1 = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(BTOLocation1, 1);
                Grid.SetRow(BTOLocation1, 1);
                // Spans both 2-star columns, giving the location the widest part of the tile; its
                // text and background colours come from the item.
                Grid.SetColumnSpan(BTOLocation1, 2);
                BTOLocation1.SetBinding(Label.TextProperty, "BtoLocation");
                BTOLocation1.SetBinding(Label.TextColorProperty, "BedTileTextColor");
                BTOLocation1.SetBinding(VisualElement.BackgroundColorProperty, "BedTileColor");
                tileGrid.Children.Add(BTOLocation1);

                var StatusCd = new Label
                {
                    TextColor = Color.Black,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                Grid.SetColumn(StatusCd, 1);
                Grid.SetRow(StatusCd, 2);
                StatusCd.SetBinding(Label.TextProperty, "WkflowStatCd");
                tileGrid.Children.Add(StatusCd);

                var BedInfoCleanTimer = new Label
                {
                    TextColor = Color.Black,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.End
                };
                // Status and clean timer share row 2, start-aligned in column 1 and end-aligned in
                // column 2, so they meet at the border between the two columns.
                Grid.SetColumn(BedInfoCleanTimer, 2);
                Grid.SetRow(BedInfoCleanTimer, 2);
                BedInfoCleanTimer.SetBinding(Label.TextProperty, "BedInfoCleanTimer");
                tileGrid.Children.Add(BedInfoCleanTimer);

                var CleanType = new Image
                {
                    IsVisible = true,
                    VerticalOptions = LayoutOptions.Fill
                };
                Grid.SetColumn(CleanType, 4);
                // Fills rows 1 and 2 of column 4, between the middle and right frame lines; the
                // picture comes from the item's TheCleanTypeImage.
                Grid.SetRowSpan(CleanType, 2);
                Grid.SetRow(CleanType, 1);
                CleanType.SetBinding(Image.SourceProperty, "TheCleanTypeImage");
                tileGrid.Children.Add(CleanType);

                var HighPriority1 = new Image
                {
                    Source = ImageSource.FromFile("flag_important.png"),
                    VerticalOptions = LayoutOptions.Fill
                };
                Grid.SetColumn(HighPriority1, 6);
                Grid.SetRowSpan(HighPriority1, 2);
                Grid.SetRow(HighPriority1, 1);
                // The flag picture is fixed; only its visibility follows the item's
                // IsHighOrStatPriority.
                HighPriority1.SetBinding(VisualElement.IsVisibleProperty, "IsHighOrStatPriority");
                tileGrid.Children.Add(HighPriority1);

                var bottomLine = new Label { BackgroundColor = Color.Black };
                Grid.SetRow(bottomLine, 3);
                // Same span of 6 as the top line, closing the frame under rows 1 and 2.
                Grid.SetColumnSpan(bottomLine, 6);
                tileGrid.Children.Add(bottomLine);

                BedTileStack.Children.Add(tileGrid);

                // Wraps the tile in a ViewCell because a ListView ItemTemplate has to produce
                // cells, not bare views.
                return new ViewCell { View = BedTileStack };
            });
        }

        /// <summary>
        /// Builds the transport row: job id with the batch, isolation and priority icons, the batch
        /// arrow beside the status, the from and to locations, then type, patient and MOT.
        /// </summary>
        private DataTemplate CreateTransportRowTemplate()
        {
            // Every definition and view is created inside the factory, so each realised cell gets
            // its own instances; with RecycleElement on TransportList, these cells are then
            // rebound to other items as rows scroll.
            return new DataTemplate(() =>
            {

                RowDefinition row1 = new RowDefinition() { Height = new GridLength(40) };
                ColumnDefinition col1 = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) };
                ColumnDefinition col2 = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };

                var IsolationIcon = new Image();
                IsolationIcon.StyleId = "IsolationIcon";

                var HighPriority = new Image();
                HighPriority.StyleId = "HighPriority";

                var BatchIcon = new Image();
                BatchIcon.StyleId = "BatchIcon";


                StackLayout wrapper1 = new StackLayout() { Margin = 15 };

                // The whole card's background comes from the item's RowColour; the 15-unit margin
                // leaves the list background visible around each job.
                wrapper1.SetBinding(BackgroundColorProperty, "RowColour");

                // Top line of the card: an Auto column for the job id and its icons, and a star
                // column taking the rest of the width for the batch arrow and status.
                Grid row = new Grid {Margin = new Thickness(20, 10, 20, 7) };
                row.RowDefinitions.Add(row1);
                row.ColumnDefinitions.Add(col1);
                row.ColumnDefinitions.Add(col2);


                StackLayout jobId = new StackLayout { Orientation=StackOrientation.Horizontal }; // займает первую колонку и строку

                Label lbl0 = new Label() { TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 20 };
                lbl0.SetBinding(Label.TextProperty, "JobId");



                lbl0.VerticalTextAlignment = TextAlignment.Center;
                jobId.Children.Add(lbl0);

                BatchIcon.Source = "Batch_Job_Square.png";
                // BatchIcon is both the image's variable name and the bound item property; the
                // same property also controls batcharrow below, so both batch markers show or hide
                // together.
                BatchIcon.SetBinding(IsVisibleProperty, "BatchIcon");
                jobId.Children.Add(BatchIcon);

                IsolationIcon.Source = "flag_warning.png";
                IsolationIcon.SetBinding(IsVisibleProperty, "HasIsolation");
                jobId.Children.Add(IsolationIcon);

                HighPriority.Source = "flag_important.png";
                HighPriority.SetBinding(IsVisibleProperty, "IsHighOrStatPriority");
                jobId.Children.Add(HighPriority);

                // End alignment pushes the arrow and status to the right edge of the star column.
                StackLayout wrapper3 = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End };

                var batcharrow = new Image();
                // The arrow picture comes from the item, unlike the fixed pictures of the icons
                // beside the job id.
                batcharrow.SetBinding(Image.SourceProperty, "BatchArrow");
                batcharrow.SetBinding(IsVisibleProperty, "BatchIcon");
                wrapper3.Children.Add(batcharrow);


                Label lbl00 = new Label() { TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 20 };
                lbl00.SetBinding(Label.TextProperty, "WkflowStatDescript");

                lbl00.VerticalTextAlignment = TextAlignment.Center;
                // Long status text is cut with an ellipsis instead of wrapping, keeping it within
                // the 40-unit row height.
                lbl00.LineBreakMode = LineBreakMode.TailTruncation;


                wrapper3.Children.Add(lbl00);

                row.Children.Add(jobId, 0, 0);
                row.Children.Add(wrapper3, 1, 0);

                wrapper1.Children.Add(row);

                BoxView separator = new BoxView() { BackgroundColor = Color.FromRgb(153, 153, 153), Margin = new Thickness(15, 0, 15, 0), HeightRequest = 2 };
                wrapper1.Children.Add(separator);

                Grid row2 = new Grid
                {
                    Margin = new Thickness(20, 0, 20, 0)
                };
                row2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                row2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                // Three Auto columns place the from location, the arrow and the to location side
                // by side at their natural widths.
                row2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Auto) });
                row2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Auto) });

                Label lbl1 = new Label() { TextColor=Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 18};
                lbl1.SetBinding(Label.TextProperty, "FromLocn");

                lbl1.VerticalTextAlignment = TextAlignment.Center;
                lbl1.Margin = new Thickness(0, 0, 0, 0);
                lbl1.LineBreakMode = LineBreakMode.TailTruncation;
                // Added with no row or column given, so it lands in row 0, column 0.
                row2.Children.Add(lbl1);

                var arrow = new Image() { VerticalOptions = LayoutOptions.Center};
                arrow.Source = "arrow_r_black.png";
                row2.Children.Add(arrow, 1, 0);


                Label lbl2 = new Label() { TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 18 };
                lbl2.SetBinding(Label.TextProperty, "ToLocn");

                lbl2.VerticalTextAlignment = TextAlignment.Center;
                lbl2.Margin = new Thickness(0, 0, 0, 0);
                lbl2.LineBreakMode = LineBreakMode.TailTruncation;
                row2.Children.Add(lbl2, 2, 0);

                wrapper1.Children.Add(row2);

                BoxView separator2 = new BoxView() { BackgroundColor = Color.FromRgb(153, 153, 153), Margin = new Thickness(15, 0, 15, 0), HeightRequest = 2 };
                wrapper1.Children.Add(separator2);


                // Caption and value grid: bold captions fill column 0 and bound values fill column
                // 1, one row each for type, patient and mode of transport.
                Grid row4 = new Grid
                {
                    Margin = 0,
                    RowSpacing = 0
                };
                row4.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1,GridUnitType.Auto) });
                row4.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                row4.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                row4.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                row4.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Auto) });

                Label lbl31 = new Label() { Text= "Type:", FontAttributes=FontAttributes.Bold, FontSize=18, TextColor= Color.Black, VerticalTextAlignment = TextAlignment.Center, Margin=new Thickness(0,0,0,0)};
                row4.Children.Add(lbl31, 0, 0);

                Label lbl32 = new Label();
                lbl32.SetBinding(Label.TextProperty, "TransportRequestTypDescript");
                lbl32.TextColor = Color.Black;
                lbl32.FontSize = 18;

                lbl32.VerticalTextAlignment = TextAlignment.Center;
                lbl32.Margin = new Thickness(0, 0, 0, 0);
                lbl32.LineBreakMode = LineBreakMode.TailTruncation;
                row4.Children.Add(lbl32, 1, 0);


                // Both patient cells bind to IsJobForPatient, so caption and name show or hide
                // together; the -2 top margin pulls this row up against the type row.
                Label lbl33 = new Label() { Text="Patient:", FontAttributes = FontAttributes.Bold, FontSize = 18, TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, -2, 0, 0) };
                lbl33.SetBinding(Label.IsVisibleProperty, "IsJobForPatient");
                row4.Children.Add(lbl33, 0, 1);

                Label lbl34 = new Label();
                lbl34.SetBinding(Label.TextProperty, "PatientName");
                lbl34.TextColor = Color.Black;
                lbl34.FontSize = 18;
                lbl34.VerticalTextAlignment = TextAlignment.Center;
                lbl34.Margin = new Thickness(0, -2, 0, 0);
                lbl34.SetBinding(Label.IsVisibleProperty, "IsJobForPatient");
                lbl34.LineBreakMode = LineBreakMode.TailTruncation;
                row4.Children.Add(lbl34, 1, 1);



                // The MOT caption and value both follow MOTVisibility, with the same -2 top margin
                // as the patient row.
                Label lbl35 = new Label() { Text="MOT:" , FontAttributes = FontAttributes.Bold, FontSize = 18, TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, -2, 0, 0) };
                lbl35.SetBinding(Label.IsVisibleProperty, "MOTVisibility");
                row4.Children.Add(lbl35, 0, 2);

                Label lbl36 = new Label();
                lbl36.SetBinding(Label.TextProperty, "ModeOfTransportDescript");
                lbl36.TextColor = Color.Black;
                lbl36.FontSize = 18;
                lbl36.VerticalTextAlignment = TextAlignment.Center;
                lbl36.Margin = new Thickness(0, -2, 0, 0);
                lbl36.SetBinding(Label.IsVisibleProperty, "MOTVisibility");
                lbl36.LineBreakMode = LineBreakMode.TailTruncation;
                row4.Children.Add(lbl36, 1, 2);



                wrapper1.Children.Add(row4);

                // The ViewCell holds the whole card: top line, separator, locations, separator and
                // the details grid.
                return new ViewCell { View = wrapper1 };



            });
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the per-row template in code and assigns it to BTOList. That field comes from
        /// InitializeComponent, so it must already have run.
        /// </summary>
        public void CreateListView()
        {
            // The factory runs once per realised cell and builds a grey card: a top grid with the
            // location and two flags, a separator, then a grid of status and type.
            var dataTemplate = new DataTemplate(() =>
            {
                Grid gridListView = new Grid {Margin = new Thickness(20, 10, 20, 0)};
                // Strings are parsed by the Xamarin.Forms type converters that XAML attribute
                // values also go through, so "35" becomes a 35-unit row height and "Auto" an
                // auto-sized column.
                gridListView.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("35")});
                gridListView.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")});
                gridListView.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")});
                gridListView.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")});
                Label laBTOLoc = new Label { StyleId = "BTOLocation" };
                Grid.SetColumn(laBTOLoc, 0);
                Grid.SetRow(laBTOLoc, 0);
                // Location text; tail truncation stops a long location from pushing the flag
                // columns out of view.
                laBTOLoc.SetBinding(Label.TextProperty, new Binding("BtoLocation"));
                laBTOLoc.TextColor = Color.Black;
                laBTOLoc.FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold");
                laBTOLoc.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18");
                laBTOLoc.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                laBTOLoc.LineBreakMode = LineBreakMode.TailTruncation;
                gridListView.Children.Add(laBTOLoc);
                Image isIco = new Image { StyleId = "IsolationIcon", Source = "flag_warning.png"};
                Grid.SetColumn(isIco, 1);
                isIco.SetBinding(Image.IsVisibleProperty, "HasIsolation");
                gridListView.Children.Add(isIco);
                Image priIco = new Image { StyleId = "HighPriority", Source = "flag_important.png"};
                Grid.SetColumn(priIco, 2);
                priIco.SetBinding(Image.IsVisibleProperty, "IsHighOrStatPriority");
                gridListView.Children.Add(priIco);
                // 0.8901960849761963 is 227/255 and 0.6000000238418579 is 153/255 after float
                // rounding, the same greys as the tile background and the transport separators.
                StackLayout sBox = new StackLayout { StyleId = "JobListStack", BackgroundColor = new Color(0.8901960849761963d, 0.8901960849761963d, 0.8901960849761963d, 1d), Margin = new Thickness(4d, 4d, 4d, 4d) };
                sBox.Children.Add(gridListView);
                // A 2-unit-high Label with only a background colour serves as the separator line.
                Label bv = new Label { BackgroundColor = new Color(0.6000000238418579d, 0.6000000238418579d, 0.6000000238418579d, 1d), HeightRequest = 2d, Margin = new Thickness(15d, 0d, 15d, 0d) };
                sBox.Children.Add(bv);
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
                // The type row gets a -2 top margin, drawing it up toward the status row.
                laType.Margin = new Thickness(0d, -2d, 0d, 0d);
                gridInfo.Children.Add(laType);
                //Type val,
                Label laTypeVal = new Label();
                Grid.SetColumn(laTypeVal, 1);
                Grid.SetRow(laTypeVal, 1);
                // The type value comes from the item's CleanType as text, while the tile template
                // shows the clean type as an image.
                laTypeVal.SetBinding(Label.TextProperty, "CleanType");
                laTypeVal.TextColor = Color.Black;
                laTypeVal.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18");
                laTypeVal.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                laTypeVal.Margin = new Thickness(0d, -2d, 0d, 0d);
                laTypeVal.LineBreakMode = LineBreakMode.TailTruncation;
                gridInfo.Children.Add(laTypeVal);

                sBox.Children.Add(gridInfo);
                return new ViewCell{View = sBox};
            });
            // Setting ItemTemplate here means the template replaces any item template set in the
            // InitializeComponent.
            BTOList.ItemTemplate = dataTemplate;
        }

        #endregion

        /// <summary>
        /// Runs the full load each time the page appears; because this is async void, nothing waits
        /// for it, which is why DoProcessing catches its own errors.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await DoProcessing();
        }

        /// <summary>
        /// Handler for the toolbar refresh item added in InitializeComponent; it runs the same load
        /// as OnAppearing.
        /// </summary>
        public async void JobList_Refresh_Clicked(System.Object sender, System.EventArgs e)
        {
            await DoProcessing();
        }

        /// <summary>
        /// Works in two passes. The first uses the account state as it stands to set the title,
        /// which lists are visible and whether their headers show. The second refreshes the account
        /// through GetPersStatus, then sets the title again and loads job lists from that fresh
        /// state. The title can therefore change while list visibility keeps what the first pass
        /// set until the next call.
        /// </summary>
        protected async Task DoProcessing()
        {
            // Called first on every load, whatever the Wi-Fi state.
            App.ShouldLogoutMethod();
            // With no Wi-Fi the method only dismisses the indicator and sets NoConnection; no jobs
            // are loaded.
            if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected())
            {
                jobsListViewModel.NoConnection = false;
                // When no account is held, nothing is loaded and the indicator is never started.
                if (App.AccountModel != null)
                {
                    try
                    {
                        int jobs = 0;
                        // Every path after this point dismisses the indicator, either at the end
                        // of the try block or in one of the catch blocks.
                        App.ActivityIndicator.Show("Retrieving Jobs");
                        // Worklist case: both the account and the multi-user account are checked
                        // in. Both job types show, with headers set to empty strings so the
                        // section titles appear, and footers stay null until the counts are known.
                        if (App.AccountModel.IsCheckedIn && (App.AccountModelMultiUser != null) &&
                             App.AccountModelMultiUser.IsCheckedIn)
                        {
                            this.Title = "Worklist";

                            this.TransportList.IsVisible = true;
                            // The awaited setting is stored on the view model and applied to the
                            // tile list, and BTOList takes the opposite value, so exactly one bed
                            // turnover list is visible. For example, with the setting on,
                            // BTOListIconView shows and BTOList hides.
                            this.BTOListIconView.IsVisible = jobsListViewModel.IsUseIconEnabled = await jobsListViewModel.IsCleanTypeIconBedTileTurnedOn();

                            this.BTOList.IsVisible = !jobsListViewModel.IsUseIconEnabled;

                            this.BTOList.Header = "";
                            this.BTOListIconView.Header = "";
                            this.BTOList.Footer = null;
                            BTOListIconView.Footer = null;
                            this.TransportList.Header = "";
                            this.TransportList.Footer = null;
                        }
                        else if (App.AccountModel.IsTransporter)
                        {
                            // Transporter only: the transport list alone, with headers and footers
                            // null so no section titles or footer labels render; emptiness is
                            // shown through No_Jobs_Label instead.
                            this.Title = "Transport Jobs";

                            this.TransportList.IsVisible = true;
                            this.BTOList.IsVisible = false;
                            this.BTOListIconView.IsVisible = false;

                            this.BTOList.Header = null;
                            this.BTOListIconView.Header = null;
                            this.BTOList.Footer = null;
                            BTOListIconView.Footer = null;
                            this.TransportList.Header = null;
                            this.TransportList.Footer = null;

                        }
                        else
                        {
                            // Any other account is treated as bed turnover: transport is hidden
                            // and the same icon setting chooses between the two bed turnover
                            // lists.
                            this.Title = "Bed Turnover Jobs";

                            this.TransportList.IsVisible = false;
                            this.BTOListIconView.IsVisible = jobsListViewModel.IsUseIconEnabled = await jobsListViewModel.IsCleanTypeIconBedTileTurnedOn();
                            this.BTOList.IsVisible = !jobsListViewModel.IsUseIconEnabled;
                            this.BTOList.Header = null;
                            this.BTOListIconView.Header = null;
                            this.BTOList.Footer = null;
                            BTOListIconView.Footer = null;
                            this.TransportList.Header = null;
                            this.TransportList.Footer = null;
                        }

                        // Replaces the App-wide account with the refreshed status, so the branches
                        // below use the fresh check-in state.
                        App.AccountModel = await this.jobsListViewModel.GetPersStatus(App.AccountModel);

                        if (App.AccountModel.IsCheckedIn && (App.AccountModelMultiUser != null) &&
                            App.AccountModelMultiUser.IsCheckedIn)
                        {
                            this.Title = "Worklist";

                            // In the worklist each list's footer tracks its own count: null hides
                            // the no-jobs footer and an empty string shows it. For example, 0
                            // transport jobs and 3 bed turnover jobs show the footer only under
                            // the transport list.
                            jobs = await this.jobsListViewModel.GetTransportJobList();
                            if (jobs != 0)
                            {
                                this.TransportList.Footer = null;
                            }
                            else
                            {
                                this.TransportList.Footer = "";
                            }
                            // Assigning to jobs again means that after this branch it holds only
                            // the bed turnover count.
                            jobs = await this.jobsListViewModel.GetBTOJobList();
                            if (jobs != 0)
                            {
                                this.BTOList.Footer = null;
                                this.BTOListIconView.Footer = null;
                            }
                            else
                            {
                                this.BTOList.Footer = "";
                                this.BTOListIconView.Footer = "";
                            }
                        }
                        else if (App.AccountModel.IsTransporter && App.AccountModel.IsCheckedIn)
                        {
                            // The check mark in the title marks a checked-in account; the
                            // single-role branches load one list and leave the footers at null.
                            this.Title = "Transport Jobs ✔";

                            jobs = await this.jobsListViewModel.GetTransportJobList();
                        }
                        else if (App.AccountModel.IsTransporter && (App.AccountModel.IsCheckedIn == false))
                        {
                            this.Title = "Transport Jobs";

                            jobs = await this.jobsListViewModel.GetTransportJobList();
                        }
                        else if (App.AccountModel.IsHouseKeeper && App.AccountModel.IsCheckedIn)
                        {
                            this.Title = "Bed Turnover Jobs ✔";

                            jobs = await this.jobsListViewModel.GetBTOJobList();
                        }
                        else
                        {
                            // Fallback: any account that is neither a worklist pair nor a
                            // transporter loads bed turnover jobs, whether checked in or not.
                            this.Title = "Bed Turnover Jobs";

                            jobs = await this.jobsListViewModel.GetBTOJobList();
                        }

                        // In the single-role layouts this label is the only empty-state message,
                        // because their footers stay null.
                        if (jobs == 0)
                        {
                            this.No_Jobs_Label.IsVisible = true;
                        }
                        else
                        {
                            this.No_Jobs_Label.IsVisible = false;
                        }

                        // Overrides the count check: the label is hidden for a checked-in
                        // multi-user pair, which relies on per-list footers, and for any account
                        // with a positive MultiRoleUserPersNbr and a multi-user account, even when
                        // a single-role branch returned 0 jobs.
                        if (((App.AccountModel.IsCheckedIn && (App.AccountModelMultiUser != null) &&
                            App.AccountModelMultiUser.IsCheckedIn) || ((App.AccountModel.MultiRoleUserPersNbr > 0) && (App.AccountModelMultiUser != null))))
                        {
                            this.No_Jobs_Label.IsVisible = false;
                        }

                        // Reached only when nothing in the try block threw.
                        App.ActivityIndicator.Dismiss();



                    }
                    catch (UnauthorizedException ex)
                    {
                        // authentication went bad.
                        App.ActivityIndicator.Dismiss();
                        // The session-expired path clears the App-wide account and page
                        // references, then replaces MainPage with a new LoginPage, so the current
                        // navigation stack is replaced as a whole.
                        await this.DisplayAlert("Session Ended", "Your session has timed out. Please log back in.", "OK");
                        App.AccountModel = null;
                        App.masterPage = null;
                        App.home = null;
                        Application.Current.MainPage = new LoginPage(Settings.SystemVersion);
                    }
                    catch (NoWifiConnectionException noWifiEx)
                    {
                        // Returns without an alert; NoConnection is set just as in the no-Wi-Fi
                        // branch.
                        App.ActivityIndicator.Dismiss();
                        jobsListViewModel.NoConnection = true;
                        return;
                    }
                    catch (TimeoutException timeoutEx)
                    {
                        App.ActivityIndicator.Dismiss();
                        // A timeout leaves the page as it is and asks the user to try again.
                        await this.DisplayAlert("Timeout Error", "Wi-Fi connection interrupted, please try again.", "OK");
                    }
                    catch (Exception ex)
                    {
                        App.ActivityIndicator.Dismiss();
                        // DisplayAlert returns true for the accept button and false for the cancel
                        // button, so false here means Details was tapped and the exception message
                        // follows in a second alert.
                        var result = await this.DisplayAlert("Error", "An error occured during processing, please refresh and try again.", "OK", "Details");
                        if (result == false)
                        {
                            await this.DisplayAlert("Error Details", ex.Message, "OK");
                        }
                    }
                }
            }
            else
            {
                // Dismiss is called here even though this call never showed the indicator.
                App.ActivityIndicator.Dismiss();
                jobsListViewModel.NoConnection = true;
            }
        }
    }
}
