using System.ComponentModel;
using BrileBex.Common.Interfaces;
using BrileBex.Common.Models;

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

        /// <summary>
        /// The signed-in account a job or message belongs to: the linked multi-role account when
        /// the person number is its own, otherwise the primary account.
        /// </summary>
        protected static AccountModel AccountFor(long persNbr)
        {
            if (App.AccountModelMultiUser != null && App.AccountModelMultiUser.PersNbr == persNbr)
            {
                return App.AccountModelMultiUser;
            }
            return App.AccountModel;
        }
    }
}
