using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrileBex.Model;
using System.Threading.Tasks;

namespace BrileBex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JobList : ContentPage
	{
        public Model.DORVITOJobList JobsDS;

        public bool parentOfResponder = false;

        public event EventHandler<JobEventArgs> JobSelected;

        public void Refresh()
        {
        }



        public JobList ()
		{
			InitializeComponent ();

            JobsDS = new Model.DORVITOJobList();

            ListView1.ItemsSource = JobsDS.Jobs;

            // Builds each row's cell in code. Every binding path names a property of the job item,
            // and a misspelt path fails silently and leaves that element blank or at its default
            // visibility.
            ListView1.ItemTemplate = new DataTemplate(() =>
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

                // The row background comes from the item, so each job can be coloured
                // independently.
                wrapper1.SetBinding(BackgroundColorProperty, "RowColour");
                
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
                // BatchIcon is bound to IsVisible, so the item property must be a bool.
                BatchIcon.SetBinding(IsVisibleProperty, "BatchIcon");
                jobId.Children.Add(BatchIcon);
                
                IsolationIcon.Source = "flag_warning.png";
                IsolationIcon.SetBinding(IsVisibleProperty, "HasIsolation");
                jobId.Children.Add(IsolationIcon);

                HighPriority.Source = "flag_important.png";
                HighPriority.SetBinding(IsVisibleProperty, "IsHighOrStatPriority");
                jobId.Children.Add(HighPriority);
                
                StackLayout wrapper3 = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End };

                var batcharrow = new Image();
                batcharrow.SetBinding(Image.SourceProperty, "BatchArrow");
                // The batch arrow shares the BatchIcon flag, so it appears and disappears together
                // with the batch square.
                batcharrow.SetBinding(IsVisibleProperty, "BatchIcon");
                wrapper3.Children.Add(batcharrow);


                Label lbl00 = new Label() { TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 20 };
                lbl00.SetBinding(Label.TextProperty, "WkflowStatDescript");
                
                lbl00.VerticalTextAlignment = TextAlignment.Center;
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
                // With Auto width, the star factor of 2 has no effect. Each column simply takes
                // its content's width.
                row2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Auto) });
                row2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Auto) });

                Label lbl1 = new Label() { TextColor=Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 18};
                lbl1.SetBinding(Label.TextProperty, "FromLocn");
                
                lbl1.VerticalTextAlignment = TextAlignment.Center;
                lbl1.Margin = new Thickness(0, 0, 0, 0);
                lbl1.LineBreakMode = LineBreakMode.TailTruncation;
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

   
                // The negative top margin pulls the patient and MOT lines up to tighten the
                // spacing under Type.
                Label lbl33 = new Label() { Text="Patient:", FontAttributes = FontAttributes.Bold, FontSize = 18, TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, -2, 0, 0) };
                // The label and value share the IsJobForPatient flag so that neither shows without
                // the other.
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



                Label lbl35 = new Label() { Text="MOT:" , FontAttributes = FontAttributes.Bold, FontSize = 18, TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, -2, 0, 0) };
                // MOTVisibility hides both the caption and the value together.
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

                return new ViewCell { View = wrapper1 };



            });

            // Loads jobs off the UI thread so the constructor returns at once. The list is empty
            // until the load finishes and the ItemsSource is reassigned on the main thread.
            Task.Run((Action)RefreshJobListASync); 

        }

        /// <summary>
        /// This is async void, so exceptions from the database call are not returned to any caller.
        /// Callers cannot await completion either.
        /// </summary>
        public async void RefreshJobListASync()
        {
            await Task.Run(() => this.RefreshJobList());
        }

        public void RefreshJobList()
        {

            // The flag is passed to GetJobs as its argument, and it selects which of the two job
            // sets is loaded. It is read when the refresh runs, so it must be set before
            // OnAppearing or the constructor load starts.
            if (parentOfResponder)
            {

                // Blocks this worker thread on the database task through .Result. That is
                // acceptable only because RefreshJobList is reached through Task.Run. Calling it
                // directly from the UI thread would freeze the screen until the query completes.
                JobsDS.Jobs = App.Database.GetJobs(true).Result;
                
                // ItemsSource may only be set on the main thread, so the assignment is marshalled.
                // The job collection itself is replaced rather than edited, so the list must be
                // rebound to see the new rows.
                Device.BeginInvokeOnMainThread(() => this.ListView1.ItemsSource = JobsDS.Jobs);

            }

            else
            {
                JobsDS.Jobs = App.Database.GetJobs(false).Result;
                Device.BeginInvokeOnMainThread(() => this.ListView1.ItemsSource = JobsDS.Jobs);
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs a fresh load every time the page is shown. Overlapping loads each overwrite
            // JobsDS.Jobs, and whichever finishes last wins.
            Task.Run((Action)RefreshJobListASync);

          
            // Clears any highlighted row so that returning to the page does not show a stale
            // selection. It also lets the same job be selected again.
            ListView1.SelectedItem = null;

        }

        private void ListView1_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises ItemSelected again with a null item. This check
            // stops that second call from sending a null job.
            if (ListView1.SelectedItem == null) return;

            // Items that are not DORVITOJob become null here and are still sent in the message.
            var job = e.SelectedItem as Model.DORVITOJob;
            

            ((ListView)sender).SelectedItem = null; // de-select the row

            // Subscribers must listen with sender type MainPage and argument type DORVITOJob under
            // this exact message name, or they will not receive it.
            MessagingCenter.Send<Views.MainPage, DORVITOJob>(parent2, "JobSelected", job);

        }

        private void ListView1_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null; // de-select the row.

            // A tap is handled independently of selection. One touch can therefore send both
            // "JobTapped" and "JobSelected" messages for the same job.
            if (e.Item == null) return;

            var job = e.Item as Model.DORVITOJob;

            ((ListView)sender).SelectedItem = null; // de-select the row

            // Uses the "JobTapped" message name, so listeners for "JobSelected" do not receive
            // taps.
            MessagingCenter.Send<Views.MainPage, DORVITOJob>(parent2, "JobTapped", job);
        }

        /// <summary>
        /// Only the event name "JobSelected2" fires JobSelected. Any other name is ignored without
        /// error.
        /// </summary>
        public void Raise(string evt, string jobid)
        {
            if (evt == "JobSelected2")
            {
                // Copies the delegate first so a handler removed on another thread between the
                // null check and the call cannot cause a null invocation.
                var myevent = JobSelected;
                if (myevent != null)
                {
                    myevent(this, new JobEventArgs(jobid));
                }
            }
        }

        public class JobEventArgs : EventArgs
        {
            public string JobId;
            public JobEventArgs(string id)
            {
                this.JobId = id;
            }
        }

        private void Page_Loaded()
        {
            // Move the input focus to the job list
            ListView1.SelectedItem = null;
            ListView1.Focus();

        }


    }

}
