/*
 * Loads bed turnover or transport jobs for a list page. It draws on a primary account and an
 * optional second multi-user account, both held on App. Each load refreshes the summed unread
 * message count and fetches and sorts jobs for the first account with the matching role. It then
 * stamps the jobs with that account's PersNbr, replaces the bound collection, rebuilds the menu
 * and dismisses the activity indicator. Transport jobs that share a BatchIdNbr collapse under one
 * header row, and selecting that header expands or collapses its members in place. Selecting any
 * other job checks Wi-Fi and pushes the matching detail page on Navigation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
using BrileBex.Common.Dependencies;
using BrileBex.Helpers;
using BrileBex.Common.Models;
using BrileBex.Views;
namespace BrileBex.ViewModels
{
    public class JobsListViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing list for the bed turnover view. Each load replaces it whole rather than editing
        /// it.
        /// </summary>
        private ObservableCollection<JobDto> _allBTOItems;

        /// <summary>
        /// Backing list for the transport view. Unlike the bed turnover list, the selection setter
        /// inserts and removes batch members in it directly.
        /// </summary>
        private ObservableCollection<JobDto> _allTransportItems;

        private JobDto _mySelectedItem;

        /// <summary>
        /// Sorted transport jobs, taken before batch headers are added and members removed. The
        /// list is a copy but holds the same JobDto objects, so PersNbr and CreateJobFromMobileJob
        /// changes made during grouping show here too.
        /// </summary>
        private List<JobDto> masterTransportJobs;

        /// <summary>
        /// When true, bed turnover loads call ShowAsBedTile on each job and selections open the
        /// icon-style detail page.
        /// </summary>
        public bool IsUseIconEnabled { get; set; }

        /// <summary>
        /// Must be assigned before a job is selected, because the detail methods push pages on it
        /// with no null check.
        /// </summary>
        public INavigation Navigation;

        public JobsListViewModel(Common.Interfaces.IDataService dataService) { DataService = dataService; }

        /// <summary>
        /// Returns the number of bed turnover jobs shown, which is 0 when neither account is a
        /// housekeeper.
        /// </summary>
        public async Task<int> GetBTOJobList()
        {
            // Reset first, so if the count call throws, the count is left at 0 rather than the
            // previous total.
            App.messageCount = 0;
            App.messageCount = await DataService.GetMessageCount(App.AccountModel);

            if (App.AccountModelMultiUser != null)
            {
                // Both accounts' unread messages are summed, for example 3 primary plus 2
                // multi-user gives 5.
                int primary = App.messageCount;

                int multi = await App.DataService.GetMessageCount(App.AccountModelMultiUser);

                App.messageCount = primary + multi;
            }


            // This stays empty when neither account is a housekeeper, and the loop below needs a
            // list.
            List<JobDto> housekeeperJobs = new List<JobDto>();

            // Stays 0 when no account qualifies, and the loop below then runs over an empty list.
            long persNbr = 0;

            // The primary account wins. The multi-user account is consulted only when the primary
            // is not a housekeeper, so at most one account's jobs are listed.
            if (App.AccountModel.IsHouseKeeper)
            {
                var jobs = await DataService.GetJobs(App.AccountModel);
                // The priority option is read for the same account whose jobs were fetched.
                bool sortByPriority = await IsSortByPriority(App.AccountModel);
                housekeeperJobs = SortJobs(jobs, sortByPriority);
                
                persNbr = App.AccountModel.PersNbr;
            }
           
            else if(App.AccountModelMultiUser != null)
            {
                if (App.AccountModelMultiUser.IsHouseKeeper)
                {
                    var jobs = await DataService.GetJobs(App.AccountModelMultiUser);
                    bool sortByPriority = await IsSortByPriority(App.AccountModelMultiUser);
                    housekeeperJobs = SortJobs(jobs, sortByPriority);

                    persNbr = App.AccountModelMultiUser.PersNbr;
                }
            }

            //set the persNbr for use later 
            foreach (var job in housekeeperJobs)
            {
                job.PersNbr = persNbr;
                job.CreateJobFromMobileJob();
            }

            // Awaited one job at a time, so the list is published only after every tile call has
            // finished.
            if(IsUseIconEnabled)
            {
                for(int i = 0; i < housekeeperJobs.Count; i++)
                {
                    await ShowAsBedTile(housekeeperJobs[i]);
                }

            }
            
            // Assigning a new collection raises the AllBTOItems change, so the bound list redraws.
            AllBTOItems = new ObservableCollection<JobDto>(housekeeperJobs);
            App.masterPage.PopulateList();
            // The indicator is closed here, so callers that show it before loading, such as
            // RefreshCommand, need not close it themselves. If any await above throws, this line
            // is not reached.
            App.ActivityIndicator.Dismiss();

            return housekeeperJobs.Count;
        }

        /// <summary>
        /// Returns the number of rows in the grouped list, headers included, not the raw job count.
        /// For example, jobs A and B in batch 7 plus unbatched C give 2: one header and C.
        /// </summary>
        public async Task<int> GetTransportJobList()
        {
            App.messageCount = 0;
            App.messageCount = await DataService.GetMessageCount(App.AccountModel);
            if (App.AccountModelMultiUser != null)
            {
                int primary = App.messageCount;
                int multi = await App.DataService.GetMessageCount(App.AccountModelMultiUser);

                App.messageCount = primary + multi;
            }
            // Empty when neither account is a transporter.
            List<JobDto> transportJobs = new List<JobDto>();
            long persNbr = 0;

            // Same primary-first rule as the bed turnover load: the multi-user account is read
            // only when the primary is not a transporter.
            if (App.AccountModel.IsTransporter)
            {
                var jobs = await DataService.GetJobs(App.AccountModel);
                bool sortByPriority = await IsSortByPriority(App.AccountModel);
                transportJobs = SortJobs(jobs, sortByPriority);
                persNbr = App.AccountModel.PersNbr;
            }
            else if (App.AccountModelMultiUser != null)
            {
                if (App.AccountModelMultiUser.IsTransporter)
                {
                    var jobs = await DataService.GetJobs(App.AccountModelMultiUser);
                    bool sortByPriority = await IsSortByPriority(App.AccountModelMultiUser);
                    transportJobs = SortJobs(jobs, sortByPriority);
                    persNbr = App.AccountModelMultiUser.PersNbr;
                }
            }
            
            masterTransportJobs = new List<JobDto>(transportJobs);
            // Batch numbers that already have a header. It never holds null, because only non-null
            // numbers are added.
            var batchIdList = new List<long?>();
            // The loop edits transportJobs while walking it, so i is moved by hand. With A and B
            // in batch 7, then C: at i=0 a header is inserted before A and 7 is recorded. At i=1 A
            // is seen again under a known batch, removed, and i steps back. At i=1 B is removed
            // the same way. At i=1 C stays. The result is the header, then C.
            for (int i = 0; i < transportJobs.Count; i++)
            {
                transportJobs[i].CreateJobFromMobileJob();

                //set the persNbr for use later 
                transportJobs[i].PersNbr = persNbr;
                // Only the first job of each batch gets a header. Jobs with a null BatchIdNbr fail
                // both tests and stay in place.
                if (transportJobs[i].BatchIdNbr != null && !batchIdList.Contains(transportJobs[i].BatchIdNbr))
                {
                    // The header copies display fields from the batch's first member in sorted
                    // order and takes its place, so the batch sits where that member sorted. Its
                    // JobId of "Batch" is what the selection setter tests for.
                    var batchHeader = new JobDto
                    {
                        ToLocn = transportJobs[i].ToLocn, JobId = "Batch", BatchIcon = true, IsTransport = true,
                        ModeOfTransportDescript = transportJobs[i].ModeOfTransportDescript,
                        TransportRequestTypDescript = transportJobs[i].TransportRequestTypDescript,
                        HasIsolation = transportJobs[i].HasIsolation, PriorityCd = transportJobs[i].PriorityCd,
                        BatchIdNbr = transportJobs[i].BatchIdNbr,
                        WkflowStatDescript =
                            Common.Helpers.JobStateHelper.GetJobStatusDescription(transportJobs[i].WkflowStatCd)
                    };
                    // After this insert, transportJobs[i] is the header, which carries the same BatchIdNbr.
                    transportJobs.Insert(i, batchHeader);
                    batchIdList.Add(transportJobs[i].BatchIdNbr);
                }
                else if (batchIdList.Contains(transportJobs[i].BatchIdNbr))
                {
                    // Members are removed from the displayed list only. They remain in
                    // masterTransportJobs, where the header tap finds them.
                    transportJobs.Remove(transportJobs[i]);
                    i--;
                }
            }
           
        AllTransportItems = new ObservableCollection<JobDto>(transportJobs);
            App.masterPage.PopulateList();
            App.ActivityIndicator.Dismiss();

            return transportJobs.Count;
        }

        /// <summary>
        /// The account whose jobs are sorted decides: transporters read option TPSO and everyone
        /// else reads BTSO. Only the exact value "Y" turns on priority sorting.
        /// </summary>
        public async Task<bool> IsSortByPriority(AccountModel account)
        {
            if (account.IsTransporter)
            {
                var sortBasedOnSystemOption = await DataService.GetSysOption("TPSO", true);
                if (sortBasedOnSystemOption == "Y")
                    return true;
                else
                    return false;
            }
            else
            {
                var sortBasedOnSystemOption = await DataService.GetSysOption("BTSO", true);
                if (sortBasedOnSystemOption == "Y")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Reads system option MICO. Only the exact value "Y" returns true, and any other value,
        /// including null, returns false.
        /// </summary>
        public async Task<bool> IsCleanTypeIconBedTileTurnedOn()
        {
            var cleanTypeIconOn = await DataService.GetSysOption("MICO", true);
            if (cleanTypeIconOn == "Y")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Raises a change notification on every set, even when the same collection is assigned
        /// again.
        /// </summary>
        public ObservableCollection<JobDto> AllBTOItems
        {
            get
            {
                return _allBTOItems;
            }
            set
            {
                _allBTOItems = value;
                OnPropertyChanged("AllBTOItems");
                
            }
        }

        public ObservableCollection<JobDto> AllTransportItems
        {
            get
            {
                return _allTransportItems;
            }
            set
            {
                _allTransportItems = value;
                OnPropertyChanged("AllTransportItems");
                
            }
        }

        /// <summary>
        /// Setting a job runs the page's reaction to a tap. Setting null only stores it and does
        /// nothing else.
        /// </summary>
        public JobDto MySelectedItem
        {
            get
            {
                return _mySelectedItem;
            }
            set
            {
                _mySelectedItem = value;
                if (value != null)
                {
                    // Wi-Fi is checked on every selection. Without it, the selection is cleared
                    // and NoConnection becomes true.
                    IWifiConnectivity wifiStatus = DependencyService.Get<IWifiConnectivity>();
                    if (wifiStatus.IsWifiConnected())
                    {
                        NoConnection = false;
                        // Transport jobs are checked before bed turnover ones, and batch headers
                        // are always marked IsTransport.
                        if (_mySelectedItem.IsTransport)
                        {
                            if (_mySelectedItem.JobId == "Batch")
                            {
                                // Members come from the ungrouped copy, in sorted order, because
                                // the displayed list may hold none of them.
                                var batchJobs = masterTransportJobs.Where(j => j.BatchIdNbr == _mySelectedItem.BatchIdNbr).ToList();
                                for (int i = 0; i < batchJobs.Count; i++)
                                {
                                    // Each member is toggled on its own: a shown member is removed
                                    // and the header arrow set down, and a hidden one is inserted
                                    // and the arrow set up.
                                    if (_allTransportItems.Contains(batchJobs[i]))
                                    {
                                        _allTransportItems[_allTransportItems.IndexOf(_mySelectedItem)].BatchArrow =
                                            "ChevronDown4.png";
                                        _allTransportItems.Remove(batchJobs[i]);
                                    }

                                    else
                                    {
                                        _allTransportItems[_allTransportItems.IndexOf(_mySelectedItem)].BatchArrow =
                                            "ChevronUp4.png";
                                        // Indents members under their header with a 30-unit left
                                        // margin.
                                        batchJobs[i].Margin =
                                            new Thickness(30, 4, 4, 4);
                                        // Inserting at header index + i + 1 keeps members in
                                        // master order directly under the header. With the header
                                        // at index 2, three members go to 3, 4 and 5.
                                        _allTransportItems.Insert(_allTransportItems.IndexOf(_mySelectedItem) + i + 1,
                                            batchJobs[i]);
                                    }
                                }

                                
                                // Clearing the selection lets the same header be tapped again to
                                // toggle back. The nested set takes the null path and returns at
                                // once.
                                MySelectedItem = null;
                                OnPropertyChanged("MySelectedItem");
                                return;
                            }
                            // TransportJobDetail is async void, so the setter returns without
                            // waiting for the page push.
                            App.ActivityIndicator.Show("Retrieving Job Details");
                            TransportJobDetail();
                            return;
                        }
                        App.ActivityIndicator.Show("Retrieving Job Details");
                        // IsUseIconEnabled picks between the two bed turnover detail pages.
                        if (!IsUseIconEnabled)
                            BedTurnoverJobDetail();
                        else
                            BedTurnoverIconJobDetail();
                        return;

                    }
                    // Reached only when Wi-Fi is off.
                    MySelectedItem = null;
                    OnPropertyChanged("MySelectedItem");
                    NoConnection = true;
                }
            }
        }

        /// <summary>
        /// Declared async void, so callers such as the selection setter continue without waiting
        /// for the push to finish.
        /// </summary>
        public async void BedTurnoverJobDetail()
        {
            await Navigation.PushAsync(new BedTurnoverJobDetail(_mySelectedItem));
        }

        public async void BedTurnoverIconJobDetail()
        {
            await Navigation.PushAsync(new BedTurnoverIconJobDetail(_mySelectedItem));
        }

        public async void TransportJobDetail()
        {
            await Navigation.PushAsync(new TransportJobDetail(_mySelectedItem));
        }

        private bool _isRefreshing;
        /// <summary>
        /// Set true at the start of a refresh and false at the end, with a notification each time.
        /// </summary>
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { _isRefreshing = value; OnPropertyChanged("IsRefreshing"); }
        }

        /// <summary>
        /// A new Command is built on each read. The branch follows the primary account's role at
        /// that moment, so the multi-user account's role never chooses the list here. A transporter
        /// primary refreshes transport jobs, and every other primary refreshes bed turnover jobs.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                if (App.AccountModel.IsTransporter)
                {
                    return new Command(async () =>
                    {


                        IsRefreshing = true;
                        IWifiConnectivity wifiStatus = DependencyService.Get<IWifiConnectivity>();
                        if (wifiStatus.IsWifiConnected())
                        {
                            NoConnection = false;
                            // The indicator shown here is dismissed inside the load method.
                            App.ActivityIndicator.Show("Retrieving Jobs");
                            await GetTransportJobList();
                        }
                        else
                        {
                            // When offline, no load runs and the current list stays as it is.
                            NoConnection = true;
                        }
                        IsRefreshing = false;
                    });
                }
                else
                {
                    return new Command(async () =>
                    {


                        IsRefreshing = true;
                        IWifiConnectivity wifiStatus = DependencyService.Get<IWifiConnectivity>();
                        if (wifiStatus.IsWifiConnected())
                        {
                            NoConnection = false;
                            App.ActivityIndicator.Show("Retrieving Jobs");
                            await GetBTOJobList();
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

        /// <summary>
        /// Returns a new list and leaves the input order untouched. With priority on, high or stat
        /// jobs come first, then the earliest JobAssignedDateTime, then the lowest JobIdNbr;
        /// otherwise jobs sort by JobIdNbr ascending alone. For example, a stat job assigned later
        /// still comes before a normal job assigned earlier.
        /// </summary>
        private List<JobDto> SortJobs(List<JobDto> jobs, bool sortByPriority)
        {
            if (sortByPriority)
            {
                return jobs.OrderByDescending(x => x.IsHighOrStatPriority).ThenBy(x => x.JobAssignedDateTime).ThenBy(x => x.JobIdNbr).ToList();
            }
            else
            {
                return jobs.OrderBy(x => x.JobIdNbr).ToList();
            }
        }
        /// <summary>
        /// Goes through App.DataService rather than the DataService given to the constructor.
        /// </summary>
        public async Task<AccountModel> GetPersStatus(AccountModel accountModel)
        {
            return await App.DataService.GetPersStatus(accountModel);
        }
    }
}
