// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: the activity a Forms app
// derives from. It shows the Application's MainPage and turns the activity's lifecycle into the
// Application's start, sleep and resume, as Forms does on Android.
using System;
using System.ComponentModel;
using Android.OS;
using Android.Support.V7.App;

namespace Xamarin.Forms.Platform.Android
{
    public partial class FormsAppCompatActivity : AppCompatActivity
    {
        private Application application;
        private LifecycleState previousState = LifecycleState.Uninitialized;
        private LifecycleState currentState = LifecycleState.Uninitialized;

        private enum LifecycleState
        {
            Uninitialized,
            OnCreate,
            OnStart,
            OnResume,
            OnPause,
            OnStop,
            OnRestart,
        }

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        /// <summary>Shows the pages; the device reads the screen from it.</summary>
        internal AppCompat.Platform Platform { get; private set; }

        public override void OnBackPressed()
        {
            if (Platform != null && Platform.SendBackButtonPressed())
                return;
            base.OnBackPressed();
        }

        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            application.PropertyChanged += AppOnPropertyChanged;
            SetMainPage();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ChangeState(LifecycleState.OnCreate);
        }

        protected override void OnStart()
        {
            base.OnStart();
            ChangeState(LifecycleState.OnStart);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            ChangeState(LifecycleState.OnRestart);
        }

        protected override void OnResume()
        {
            base.OnResume();
            ChangeState(LifecycleState.OnResume);
        }

        protected override void OnPause()
        {
            base.OnPause();
            ChangeState(LifecycleState.OnPause);
        }

        protected override void OnStop()
        {
            base.OnStop();
            ChangeState(LifecycleState.OnStop);
        }

        internal void Destroy()
        {
            if (application != null)
                application.PropertyChanged -= AppOnPropertyChanged;
            // Forms does this cleanup in its OnDestroy override, but this stub has no OnDestroy,
            // so the MainPage subscription and the Platform are released only when Destroy is
            // called.
            Platform?.Dispose();
            Platform = null;
        }

        private void AppOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(Application.MainPage))
                SetMainPage();
        }

        private void SetMainPage()
        {
            if (Platform == null)
                Platform = new AppCompat.Platform();
            Platform.SetPage(application.MainPage);
        }

        /// <summary>Start after create, resume after a restart, sleep once stopped.</summary>
        private void ChangeState(LifecycleState state)
        {
            previousState = currentState;
            currentState = state;
            if (application == null)
                return;
            if (previousState == LifecycleState.OnCreate && currentState == LifecycleState.OnStart)
                application.SendStart();
            else if (previousState == LifecycleState.OnStop && currentState == LifecycleState.OnRestart)
                application.SendResume();
            else if (previousState == LifecycleState.OnPause && currentState == LifecycleState.OnStop)
                application.SendSleep();
        }
    }
}
