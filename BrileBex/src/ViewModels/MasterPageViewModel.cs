/*
 * Builds the side-menu entries from the current accounts' roles, permissions and status.
 * PopulateMenuList first refreshes status for the primary account and, when present, the
 * multi-user account. It then adds entries in a fixed order: job list, break, check in, check out,
 * bed clean request, BTO update, and last the Inbox with the summed unread count. The finished
 * list replaces AllItems, whose change notification updates the bound menu.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BrileBex.Common.Interfaces;
using BrileBex.Models;
using BrileBex.Views;
using BrileBex.Common.Models;
using  System.Threading.Tasks;

namespace BrileBex.ViewModels
{
    class MasterPageViewModel : ViewModelBase
    {
        private ObservableCollection<MasterPageItem> _allItems;

        private List<MasterPageItem> masterPageItems;
        public MasterPageViewModel(IDataService dataService) { DataService = dataService; }

        /// <summary>
        /// Returns true once the menu is built. If a call throws, it stops before AllItems changes.
        /// </summary>
        public async Task<bool> PopulateMenuList()
        {
            // Status is refreshed first because the check-in and break flags read below come from
            // these results.
            App.AccountModel = await GetPersStatus(App.AccountModel);
            if (App.AccountModelMultiUser != null)
            {
                App.AccountModelMultiUser = await GetPersStatus(App.AccountModelMultiUser);
            }
            masterPageItems = new List<MasterPageItem>();

            //Add firstMenuItem
            if (App.AccountModel.MultiRoleUserPersNbr > 0 && App.AccountModel.IsCheckedIn && App.AccountModelMultiUser != null && App.AccountModelMultiUser.IsCheckedIn)
            {
                masterPageItems.Add(new MasterPageItem
                {
                    Buttontext = "Worklist",
                    Icon = "joblist_white.png",
                    TargetType = typeof(JobList)
                });
            }
            else
            {
                if (App.AccountModel.IsTransporter)
                {
                    masterPageItems.Add(new MasterPageItem
                    {
                        Buttontext = "Transport Jobs",
                        Icon = "joblist_white.png",
                        TargetType = typeof(JobList)
                    });
                }
                else
                {
                    masterPageItems.Add(new MasterPageItem
                    {
                        Buttontext = "Bed Turnover Jobs",
                        Icon = "joblist_white.png",
                        TargetType = typeof(JobList)
                    });
                }

            }
            // Only the primary account's flags drive the rest of the menu. Go On Break wins when
            // allowed, and Go Off Break shows only when already on break; if neither holds, no
            // break entry appears. Break and check entries set no TargetType, so it stays null.
            if (App.AccountModel.HasCanGoOnBreakAuthItem)
            {
                if (App.AccountModel.CanGoOnBreak)
                {
                    masterPageItems.Add(new MasterPageItem
                    {
                        Icon = "schedule_white.png",
                        Buttontext = "Go On Break",
                    });
                }
                else
                {
                    if (App.AccountModel.IsOnBreak)
                    {
                        masterPageItems.Add(new MasterPageItem
                        {
                            Icon = "schedule_white.png",
                            Buttontext = "Go Off Break",
                        });
                    }
                }

            }

            // Using & on two bools gives the same result as &&, but both sides are always
            // evaluated.
            if (App.AccountModel.HasCanCheckInAuthItem & !App.AccountModel.IsCheckedIn)
            {
                masterPageItems.Add(new MasterPageItem
                {
                    Buttontext = "Check In",
                    Icon = "check_white.png",
                });
            }
            if (App.AccountModel.HasCanCheckOutAuthItem & App.AccountModel.CanCheckOut)
            {
                masterPageItems.Add(new MasterPageItem
                {
                    Buttontext = "Check Out",
                    Icon = "check_white.png",
                });
            }
            if (App.AccountModel.HasCanRequestBedClean)
            {
                masterPageItems.Add(new MasterPageItem
                {
                    Buttontext = "Request Bed Clean",
                    Icon = "info_white.png",
                    TargetType = typeof(RequestBedClean)
                });
            }
            if (App.AccountModel.HasCanUpdateCleanPriority)
            {
                masterPageItems.Add(new MasterPageItem
                {
                    Buttontext = "Update BTO Jobs",
                    Icon = "edit_white.png",
                    TargetType = typeof(UpdateBTOJob)
                });
            }

            // The count is summed across both accounts here; for example, 4 plus 1 gives the label
            // "Inbox (5)".
            App.messageCount = 0;
            App.messageCount = await DataService.GetMessageCount(App.AccountModel);
            if (App.AccountModelMultiUser != null)
            {
                int primary = App.messageCount;
                int multi = await App.DataService.GetMessageCount(App.AccountModelMultiUser);

                App.messageCount = primary + multi;
            }
            //Add Inbox
            masterPageItems.Add(new MasterPageItem
            {
                Buttontext = "Inbox (" + App.messageCount + ")",
                Icon = "mail_white.png",
                TargetType = typeof(Inbox)

            });
            // A new collection is assigned so that one change notification refreshes the whole
            // menu.
            AllItems = new ObservableCollection<MasterPageItem>(masterPageItems);
            return true;
        }

        public ObservableCollection<MasterPageItem> AllItems
        {
            get
            {
                return _allItems;
            }
            set
            {
                _allItems = value;
                OnPropertyChanged("AllItems");
            }
        }
        /// <summary>
        /// Same delegation through App.DataService as the job list's GetPersStatus.
        /// </summary>
        public async Task<AccountModel> GetPersStatus(AccountModel accountModel)
        {
            return await App.DataService.GetPersStatus(accountModel);
        }
    }
}
