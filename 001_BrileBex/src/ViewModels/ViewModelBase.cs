using System.ComponentModel;
using BrileBex.Common.Interfaces;

namespace BrileBex.ViewModels
{
    /// <summary>
    /// Base of the app's view models: the data service they call, the no-Wi-Fi flag the
    /// NoConnection banner binds, and change notification.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        private bool noConnection;

        public event PropertyChangedEventHandler PropertyChanged;

        public IDataService DataService { get; set; }

        public bool NoConnection
        {
            get { return noConnection; }
            set
            {
                noConnection = value;
                OnPropertyChanged("NoConnection");
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
