using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using BrileBex.Common.Interfaces;
using BrileBex.Common.Models;
using Xamarin.Forms;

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
        /// A bed turnover job as a bed tile: coloured by its state, with its clean type's image,
        /// which is asked for under the primary account.
        /// </summary>
        protected async Task ShowAsBedTile(JobDto job)
        {
            job.SetBedTileColor();
            var cleanImage = await DataService.GetCleanTypeImage(App.AccountModel, job.CleanTypeCd);
            if (cleanImage != null && cleanImage.Length > 0)
                job.TheCleanTypeImage = ImageSource.FromStream(() => new MemoryStream(cleanImage));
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
