using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using BrileBex.Common.Dependencies;
using BrileBex.Common.Interfaces;
using BrileBex.Common.Models;
using BrileBex.Views;
using Xamarin.Forms;

namespace BrileBex.ViewModels
{
    /// <summary>
    /// The inbox: the messages of the signed-in account and of its linked multi-role account in
    /// one list, deleting them, and opening one.
    /// </summary>
    public class InboxViewModel : ViewModelBase
    {
        private ObservableCollection<MessageDto> _allItems;

        private MessageDto _mySelectedItem;

        private bool _isRefreshing;

        public INavigation Navigation;

        public InboxViewModel(IDataService dataService) { DataService = dataService; }

        public ObservableCollection<MessageDto> AllItems
        {
            get { return _allItems; }
            set
            {
                _allItems = value;
                OnPropertyChanged("AllItems");
            }
        }

        public async Task<AccountModel> GetPersStatus(AccountModel accountModel)
        {
            return await DataService.GetPersStatus(accountModel);
        }

        /// <summary>
        /// Each message is marked with the account it came from, so reply and delete go out under
        /// that account. Dismisses the indicator the page showed and returns the message count.
        /// </summary>
        public async Task<int> GetMessages()
        {
            var messages = new List<MessageDto>();
            var accounts = new List<AccountModel> { App.AccountModel };
            if (App.AccountModelMultiUser != null)
            {
                accounts.Add(App.AccountModelMultiUser);
            }
            foreach (var account in accounts)
            {
                foreach (var message in await DataService.GetMessages(account))
                {
                    message.PersNbr = account.PersNbr;
                    messages.Add(message);
                }
            }
            AllItems = new ObservableCollection<MessageDto>(messages);
            App.ActivityIndicator.Dismiss();
            return messages.Count;
        }

        /// <summary>
        /// Deletes one message under the account it belongs to. -1 for both the message and the
        /// person deletes every message of both accounts.
        /// </summary>
        public async Task<ActionResultDto> DeleteMessage(long msgNbr, long persNbr)
        {
            if (msgNbr == -1 && persNbr == -1)
            {
                var result = await DataService.DeleteMessage(-1, App.AccountModel);
                if (App.AccountModelMultiUser != null)
                {
                    await DataService.DeleteMessage(-1, App.AccountModelMultiUser);
                }
                return result;
            }
            return await DataService.DeleteMessage(msgNbr, AccountFor(persNbr));
        }

        /// <summary>
        /// Selecting a message opens its detail page when there is Wi-Fi; without it the
        /// NoConnection banner shows instead.
        /// </summary>
        public MessageDto MySelectedItem
        {
            get { return _mySelectedItem; }
            set
            {
                _mySelectedItem = value;
                if (value != null)
                {
                    if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected())
                    {
                        NoConnection = false;
                        MessageDetail(value);
                    }
                    else
                    {
                        NoConnection = true;
                    }
                    _mySelectedItem = null;
                    OnPropertyChanged("MySelectedItem");
                }
            }
        }

        public async void MessageDetail(MessageDto message)
        {
            await Navigation.PushAsync(new MessageDetail(message));
        }

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { _isRefreshing = value; OnPropertyChanged("IsRefreshing"); }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsRefreshing = true;
                    if (DependencyService.Get<IWifiConnectivity>().IsWifiConnected())
                    {
                        NoConnection = false;
                        App.ActivityIndicator.Show("Retrieving Messages");
                        await GetMessages();
                    }
                    else
                    {
                        NoConnection = true;
                    }
                    IsRefreshing = false;
                });
            }
        }
    }
}
