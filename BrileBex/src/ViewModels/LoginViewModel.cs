/*
 * Holds the login form's username, password, remember-me and login-enabled state, with change
 * notifications for binding. It also wraps the data service calls used during sign-in. GetPerson
 * and GetPersonMultiUser read DORVITOTokenModel, so it must be set, for example from
 * AuthenticateUser's result, before they are called.
 */
using System;
using System.Threading.Tasks;
using BrileBex.Common.Interfaces;
using BrileBex.Common.Models;
using Xamarin.Forms;
using BrileBex.Views;

namespace BrileBex.ViewModels
{
    public class LoginViewModel : ViewModelBase
    {
        private bool isLoginEnabled;
        public bool IsLoginEnabled
        {
            get
            {
                return isLoginEnabled;
            }
            set
            {
                isLoginEnabled = value;
                OnPropertyChanged("IsLoginEnabled");
            }

        }

        /// <summary>
        /// Starts empty rather than null, so authenticating with nothing typed passes empty
        /// strings.
        /// </summary>
        private string username = string.Empty;

        public string Username
        {
            get { return username; }
            set
            {
                username = value;
                OnPropertyChanged("Username");
            }
        }

        private string password = string.Empty;

        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                OnPropertyChanged("Password");
            }
        }

        private bool isRememberMeToggled;

        public bool IsRememberToggled
        {
            get { return isRememberMeToggled; }
            set
            {
                isRememberMeToggled = value;
                OnPropertyChanged("IsRememberToggled");
            }
        }

         
        /// <summary>
        /// Plain property: unlike the properties above, changing it raises no notification.
        /// </summary>
        public bool IsAuthenticated { get; set; }

        public AuthModel DORVITOTokenModel { get; set; }

        public LoginViewModel(IDataService dataService) { DataService = dataService; }

        public async Task<AuthModel> AuthenticateUser()
        {

            // Passes App.PushNotificationToken along with the typed credentials.
            return await DataService.Authenticate(Username, Password, App.PushNotificationToken);
        }

        public async Task<AccountModel> GetPerson()
        {
            return await DataService.GetPerson(DORVITOTokenModel); 
        }

        public async Task<AccountModel> GetPersonMultiUser()
        {
            return await DataService.GetPersonMultiUser(DORVITOTokenModel);
        }

        /// <summary>
        /// Reads App.AccountModel, so the primary account must already be loaded.
        /// </summary>
        public async Task<ActionResultDto> UpdatePushTokenForSamlLogin()
        {
            return await DataService.UpdatePushTokenForSamlLogin(App.AccountModel, App.PushNotificationToken);
        }
    }
}
