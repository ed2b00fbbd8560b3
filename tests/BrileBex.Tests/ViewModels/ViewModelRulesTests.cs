/*
 * Checks the rules that view models and pages apply on top of the data service: which job buttons
 * a state allows, how batches and priorities order the job lists, how the two signed-in accounts'
 * messages are listed, replied to and deleted, and how the delay, cancel, bed clean and login
 * pages handle input. Each class calls Phone.Start, scripts the returned server's answers by
 * method name, then inspects the calls it recorded in server.Calls. Tests set the app's static
 * account fields, so all classes share the Settings collection and run one after another.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using BrileBex.Common.Helpers;
using BrileBex.Common.Models;
using BrileBex.Models;
using BrileBex.ViewModels;
using BrileBex.Views;
using Cylavia.CC.EMF.Framework.CustomControls;
using Plugin.Settings;
using Xamarin.Forms;
using Xunit;
using PhoneApp = BrileBex.App;

namespace BrileBex.Tests.ViewModels
{
    [Collection("Settings")]
    public class JobDetailViewModelTests
    {
        private readonly FakeDataService server = Phone.Start();

        public JobDetailViewModelTests()
        {
            PhoneApp.AccountModel = new AccountModel { PersNbr = 10 };
        }

        [Theory]
        [InlineData("ASGN", true, false, true, true)]
        [InlineData("IPRG", false, true, true, true)]
        [InlineData("DLAY", true, false, false, true)]
        [InlineData("CMPL", false, false, false, false)]
        public async Task TheJobsStateChoosesItsButtons(string state, bool inProgress, bool complete, bool delay, bool cancel)
        {
            // The detail answer carries the theory's state, while SetJobDetails is always called
            // with ASGN, so the buttons follow the state the server returns.
            server.Answers["GetJobDetail"] = args => new JobDto { WkflowNbr = (long)args[0], WkflowStatCd = state, PatientName = "Doe, Jane" };
            var bto = new BedTurnoverJobDetailViewModel(PhoneApp.DataService);
            var transport = new TransportJobDetailViewModel(PhoneApp.DataService);

            Assert.True(await bto.SetJobDetails(5, "ASGN", 10));
            Assert.True(await transport.SetJobDetails(6, "ASGN", 10, new Grid()));

            foreach (JobDetailViewModel detail in new JobDetailViewModel[] { bto, transport })
            {
                // For example, IPRG allows Complete, Delay and Cancel but not InProgress, and CMPL
                // allows nothing.
                Assert.Equal(new[] { inProgress, complete, delay, cancel }, new[] { detail.InProgress, detail.Complete, detail.Delay, detail.Cancel });
            }
            // Scanning the patient puts a transport job in progress; a job with no patient has none to scan.
            Assert.Equal(inProgress, transport.Scan);
            // Clearing the patient name is enough to turn Scan off, whatever the state.
            transport.job.PatientName = null;
            Assert.False(transport.Scan);
        }

        [Fact]
        public async Task AJobTheServerCannotLoadIsRefusedWithItsError()
        {
            server.Answers["GetJobDetail"] = args => new JobDto { Error = "Job not found" };
            var bto = new BedTurnoverJobDetailViewModel(PhoneApp.DataService);

            Assert.False(await bto.SetJobDetails(5, "ASGN", 10));
            // The failed job is still stored, with the server's error on it.
            Assert.Equal("Job not found", bto.job.Error);
        }

        [Fact]
        public async Task AStateChangeGoesOutUnderTheAccountTheJobBelongsTo()
        {
            PhoneApp.AccountModelMultiUser = new AccountModel { PersNbr = 20 };
            server.Answers["GetJobDetail"] = args => new JobDto { WkflowNbr = (long)args[0], WkflowStatCd = "ASGN" };
            server.Answers["ChangeJobState"] = args => new ActionResultDto { Succeeded = true };
            var bto = new BedTurnoverJobDetailViewModel(PhoneApp.DataService);

            // Loading the job for person 20 ties it to the linked account.
            await bto.SetJobDetails(5, "ASGN", 20);
            Assert.True((await bto.UpdateJobStatus("IPRG")).Succeeded);

            var change = server.Calls.Single(c => c.Method == "ChangeJobState").Args;
            Assert.Equal(20, ((AccountModel)change[0]).PersNbr);
            // The job number must arrive boxed as a long; a boxed int would not equal 5L.
            Assert.Equal(5L, change[1]);
            Assert.Equal("IPRG", change[2]);
        }
    }

    [Collection("Settings")]
    public class JobsListViewModelTests
    {
        private readonly FakeDataService server = Phone.Start();

        public JobsListViewModelTests()
        {
            server.Answers["GetMessageCount"] = args => 0;
            server.Answers["GetPersStatus"] = args => args[0];
            PhoneApp.masterPage = new MasterPage();
        }

        [Fact]
        public async Task ABatchShowsAsOneRowThatOpensAndClosesItsJobs()
        {
            PhoneApp.AccountModel = new AccountModel { PersNbr = 10, IsTransporter = true };
            server.Answers["GetSysOption"] = args => "N";
            // Given out of order: T2 and T3 share batch 7, while T1 and T4 stand alone.
            server.Answers["GetJobs"] = args => new List<JobDto>
            {
                new JobDto { JobId = "T4", JobIdNbr = 4, IsTransport = true },
                new JobDto { JobId = "T3", JobIdNbr = 3, IsTransport = true, BatchIdNbr = 7 },
                new JobDto { JobId = "T1", JobIdNbr = 1, IsTransport = true },
                new JobDto { JobId = "T2", JobIdNbr = 2, IsTransport = true, BatchIdNbr = 7 },
            };
            var list = new JobsListViewModel(PhoneApp.DataService);

            // The count is of shown rows: two single jobs plus one row for the batch.
            Assert.Equal(3, await list.GetTransportJobList());
            Assert.Equal(new[] { "T1", "Batch", "T4" }, list.AllTransportItems.Select(j => j.JobId));
            var batch = list.AllTransportItems[1];

            list.MySelectedItem = batch;
            // Selecting the batch row expands its jobs beneath it in JobId order, indented by a
            // left margin of 30.
            Assert.Equal(new[] { "T1", "Batch", "T2", "T3", "T4" }, list.AllTransportItems.Select(j => j.JobId));
            Assert.Equal(30, list.AllTransportItems[2].Margin.Left);
            Assert.Equal("ChevronUp4.png", batch.BatchArrow);
            // The selection is cleared after the toggle, so assigning the same row again counts as
            // a new selection and collapses the batch.
            Assert.Null(list.MySelectedItem);

            list.MySelectedItem = batch;
            Assert.Equal(new[] { "T1", "Batch", "T4" }, list.AllTransportItems.Select(j => j.JobId));
            Assert.Equal("ChevronDown4.png", batch.BatchArrow);
        }

        [Theory]
        [InlineData("Y", new long[] { 3, 2, 4, 1 })]
        [InlineData("N", new long[] { 1, 2, 3, 4 })]
        public async Task PrioritySortingPutsUrgentJobsFirstThenTheOldest_AndRowsShowTheirStatus(string btso, long[] order)
        {
            PhoneApp.AccountModel = new AccountModel { PersNbr = 10, IsHouseKeeper = true };
            // Only BTSO is answered; every other option reads null.
            server.Answers["GetSysOption"] = args => (string)args[0] == "BTSO" ? btso : null;
            // Jobs are assigned at offsets from a base time: job 4 at +0, job 1 at +60, job 3 at
            // +70 and job 2 at +90 minutes.
            var nine = new DateTime(2024, 3, 5, 9, 0, 0);
            server.Answers["GetJobs"] = args => new List<JobDto>
            {
                new JobDto { JobIdNbr = 1, PriorityCd = "ROUT", JobAssignedDateTime = nine.AddMinutes(60), WkflowStatCd = "IPRG" },
                new JobDto { JobIdNbr = 2, PriorityCd = "HIGH", JobAssignedDateTime = nine.AddMinutes(90) },
                new JobDto { JobIdNbr = 3, PriorityCd = "STAT", JobAssignedDateTime = nine.AddMinutes(70) },
                new JobDto { JobIdNbr = 4, PriorityCd = "ROUT", JobAssignedDateTime = nine },
            };
            var list = new JobsListViewModel(PhoneApp.DataService);

            Assert.Equal(4, await list.GetBTOJobList());
            // With BTSO=Y, STAT (3) comes before HIGH (2), then the two ROUT jobs oldest first, 4
            // before 1; with N the rows keep the server's order, 1 to 4.
            Assert.Equal(order, list.AllBTOItems.Select(j => j.JobIdNbr));
            // Each row is stamped with the PersNbr of the account it was fetched for.
            Assert.All(list.AllBTOItems, j => Assert.Equal(10, j.PersNbr));
            Assert.Equal("In Progress", list.AllBTOItems.Single(j => j.JobIdNbr == 1).WkflowStatDescript);
        }

        [Fact]
        public async Task AListForARoleNeitherAccountHasIsEmpty()
        {
            server.Answers["GetSysOption"] = args => "N";
            var list = new JobsListViewModel(PhoneApp.DataService);

            PhoneApp.AccountModel = new AccountModel { PersNbr = 10, IsTransporter = true };
            Assert.Equal(0, await list.GetBTOJobList());
            Assert.Empty(list.AllBTOItems);
            PhoneApp.AccountModel = new AccountModel { PersNbr = 10, IsHouseKeeper = true };
            Assert.Equal(0, await list.GetTransportJobList());
            Assert.Empty(list.AllTransportItems);
            // The role check happens before any request, so GetJobs is never called for a role the
            // account lacks.
            Assert.DoesNotContain(server.Calls, c => c.Method == "GetJobs");
        }
    }

    [Collection("Settings")]
    public class InboxTests
    {
        private readonly FakeDataService server = Phone.Start();

        public InboxTests()
        {
            PhoneApp.AccountModel = new AccountModel { PersNbr = 10 };
            PhoneApp.AccountModelMultiUser = new AccountModel { PersNbr = 20 };
            server.Answers["DeleteMessage"] = args => new ActionResultDto { Succeeded = true };
        }

        [Fact]
        public void OnlyAnAdHocMessageOffersReply()
        {
            // The selector lives in the Inbox page's resources under this key; SelectTemplate is
            // called with no container.
            var selector = (DataTemplateSelector)new Inbox().Resources["inboxDataTemplateSelector"];

            string[] Choices(string subject)
            {
                // Each template must build a ViewCell; the texts of its context actions are what
                // is compared.
                var cell = (ViewCell)selector.SelectTemplate(new MessageDto { Subject = subject }, null).CreateContent();
                return cell.ContextActions.Select(m => m.Text).ToArray();
            }

            Assert.Equal(new[] { "Reply", "Delete" }, Choices("Ad Hoc Message"));
            Assert.Equal(new[] { "Delete" }, Choices("Job Assigned"));
        }

        [Theory]
        [InlineData("Ad Hoc Message", 75)]
        [InlineData("Job Assigned", 0)]
        public async Task TheMessageDetailShowsReplyOnlyForAnAdHocMessage(string subject, double replyRow)
        {
            server.Answers["GetMessageDetail"] = args => new MessageDto { MsgNbr = (long)args[0], Subject = subject };
            var detail = new MessageDetailViewModel(PhoneApp.DataService);

            await detail.SetMessageDetails(3, 20);

            // ReplyButton's value is 75 for an ad hoc message and 0 otherwise.
            Assert.Equal(replyRow, detail.ReplyButton.Value);
            // The message is stamped with the person number passed in, 20.
            Assert.Equal(20, detail.message.PersNbr);
        }

        [Fact]
        public async Task BothAccountsMessagesAreListedAndDeletedUnderTheirOwnAccount()
        {
            // Each account gets one message numbered its PersNbr plus one: 11 for account 10 and
            // 21 for account 20.
            server.Answers["GetMessages"] = args => new List<MessageDto> { new MessageDto { MsgNbr = ((AccountModel)args[0]).PersNbr + 1 } };
            var inbox = new InboxViewModel(PhoneApp.DataService);

            Assert.Equal(2, await inbox.GetMessages());
            Assert.Equal(new long[] { 10, 20 }, inbox.AllItems.Select(m => m.PersNbr));

            // Deleting message 21 for person 20 goes out under the linked account; -1 with -1
            // becomes a delete-all for each account, 10 then 20.
            await inbox.DeleteMessage(21, 20);
            await inbox.DeleteMessage(-1, -1);

            var deletes = server.Calls.Where(c => c.Method == "DeleteMessage").Select(c => ((long)c.Args[0], ((AccountModel)c.Args[1]).PersNbr));
            Assert.Equal(new[] { (21L, 20L), (-1L, 10L), (-1L, 20L) }, deletes);
        }

        [Fact]
        public void TheInboxLoadsWithDeleteAllOnAPhoneWhoseNumbersUseOtherSeparators()
        {
            var settingsFile = Path.Combine(Path.GetTempPath(), "brilebex-inbox-tests-" + Guid.NewGuid().ToString("N") + ".json");
            // Points settings at a throwaway file so that the system version written next doesn't
            // reach other tests; the file is deleted in the finally block.
            CrossSettings.FilePath = settingsFile;
            Settings.SystemVersion = "21.3.0";
            server.Answers["GetPersStatus"] = args => args[0];
            server.Answers["GetMessages"] = args => new List<MessageDto> { new MessageDto { MsgNbr = 1 } };
            var culture = CultureInfo.CurrentCulture;
            // fr-FR writes numbers with a comma as the decimal mark and a different group
            // separator; the test expects loading under it to raise no alert.
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                var inbox = Phone.Show(new Inbox());

                Assert.Empty(Phone.Alerts);
                // Two messages: one for each account set up in the constructor.
                Assert.Equal(2, ((InboxViewModel)inbox.BindingContext).AllItems.Count);
                Assert.Equal(new[] { "light_edit_trash.png", "refresh_white.png" }, inbox.ToolbarItems.Select(t => ((FileImageSource)t.IconImageSource).File));
                // The delete-all icon comes first and is enabled.
                Assert.True(inbox.ToolbarItems[0].IsEnabled);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                File.Delete(settingsFile);
            }
        }
    }

    [Collection("Settings")]
    public class JobDelayTests
    {
        private readonly FakeDataService server = Phone.Start();

        /// <summary>
        /// Bounds are inclusive: 1 and 999 are sent, while 0, 1000 and the non-number "abc" are
        /// not.
        /// </summary>
        [Theory]
        [InlineData("abc", false)]
        [InlineData("0", false)]
        [InlineData("1000", false)]
        [InlineData("1", true)]
        [InlineData("999", true)]
        public void OnlyOneTo999MinutesOfDelayAreSent(string minutes, bool sent)
        {
            PhoneApp.AccountModel = new AccountModel { PersNbr = 10 };
            // Xamarin.Forms refuses a MasterDetailPage whose Master has no Title, hence the Menu
            // title.
            PhoneApp.home = new MasterDetailPage { Master = new ContentPage { Title = "Menu" }, Detail = new ContentPage() };
            server.Answers["ChangeJobState"] = args => new ActionResultDto { Succeeded = true };
            // The page gets one reason whose text maps to the value PNR.
            var page = new JobDelay(5, new List<ReasonItem> { new ReasonItem { Text = "Patient not ready", Value = "PNR" } });
            var reason = page.FindByName<Picker>("SelectReason");
            // The reason text is added and selected so that a reason is chosen before saving.
            reason.Items.Add("Patient not ready");
            reason.SelectedIndex = 0;
            page.FindByName<Entry>("DurationEntry").Text = minutes;

            ((IButtonController)page.FindByName<Button>("SaveButton")).SendClicked();

            var change = server.Calls.SingleOrDefault(c => c.Method == "ChangeJobState").Args;
            Assert.Equal(sent, change != null);
            // The duration error label shows exactly when nothing was sent.
            Assert.Equal(!sent, page.FindByName<Label>("DurationErrorLabel").IsVisible);
            if (sent)
            {
                // The fourth argument is the options list; the minutes go as typed and the reason
                // as its value, not its text.
                var options = (List<KeyValuePair<string, string>>)change[3];
                Assert.Contains(new KeyValuePair<string, string>("delayMinutes", minutes), options);
                Assert.Contains(new KeyValuePair<string, string>("delayReason", "PNR"), options);
            }
        }
    }

    [Collection("Settings")]
    public class JobCancelTests
    {
        [Fact]
        public void TheReasonsAreListedOnceHoweverOftenThePageAppears()
        {
            Phone.Start();
            PhoneApp.AccountModel = new AccountModel { PersNbr = 10 };
            // The cancel page gets one reason and is shown once before the appearance cycle below.
            var cancel = Phone.Show(new JobCancel(5, new[] { new ReasonDto { Descript = "Duplicate Request", WkflowStatReasCd = "DUPL" } }));

            ((IPageController)cancel).SendDisappearing();
            ((IPageController)cancel).SendAppearing();

            // Disappearing and then appearing again must not add the reason a second time.
            Assert.Equal(new[] { "Duplicate Request" }, cancel.FindByName<Picker>("SelectReason").Items);
        }
    }

    [Collection("Settings")]
    public class RequestBedCleanTests
    {
        [Fact]
        public void OnAnIPhoneOpeningAPickerKeepsItsChoice_AndTakesTheFirstItemWhenItHasNone()
        {
            Phone.Start();
            // The page's picker handling is checked with the runtime platform set to iOS.
            Device.PlatformServices = new FakePlatform { RuntimePlatform = Device.iOS };
            var page = new RequestBedClean();
            var chosen = page.FindByName<Picker>("Select_Clean_Priority");
            var empty = page.FindByName<Picker>("Select_Clean_Type");
            chosen.ItemsSource = empty.ItemsSource = new[] { "Stat", "High", "Routine" };
            // One picker has a choice, index 2, and the other has none, which is -1 by default.
            chosen.SelectedIndex = 2;

            // Each picker is focused the way a renderer would focus it: the chosen one keeps 2 and
            // the empty one takes the first item, 0.
            foreach (var picker in new[] { chosen, empty })
            {
                ((IVisualElementController)picker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            }

            Assert.Equal(new[] { 2, 0 }, new[] { chosen.SelectedIndex, empty.SelectedIndex });
        }
    }

    [Collection("Settings")]
    public class LoginTests : IDisposable
    {
        /// <summary>
        /// Each test's settings live in a file of their own, which Dispose deletes.
        /// </summary>
        private readonly string settingsFile = Path.Combine(Path.GetTempPath(), "brilebex-login-tests-" + Guid.NewGuid().ToString("N") + ".json");

        public void Dispose()
        {
            File.Delete(settingsFile);
        }

        [Fact]
        public void LoginSendsTheTypedUserNameAndPasswordThenClearsThePassword()
        {
            CrossSettings.FilePath = settingsFile;
            Phone.Start();
            // The App is constructed between two Phone.Start calls; the server from the second
            // start is the one scripted and inspected below.
            new PhoneApp();
            var server = Phone.Start();
            server.Answers["Authenticate"] = args => new AuthModel { Message = "The user name or password is incorrect." };
            // GetPerson turns the failed authentication's message into an unauthenticated account.
            server.Answers["GetPerson"] = args => new AccountModel { IsAuthenticated = false, Error = ((AuthModel)args[0]).Message };
            var page = Phone.Show(new LoginPage("21.2.0"));
            var login = page.FindByName<LoginControl>("LoginControl");
            // The login button stays disabled until both user name and password are filled in.
            Assert.False(login.LoginButtonControl.IsEnabled);

            login.UserNameControl.Text = "jdoe";
            login.PasswordControl.Text = "secret";
            Assert.True(login.LoginButtonControl.IsEnabled);
            ((IButtonController)login.LoginButtonControl).SendClicked();

            var authenticate = server.Calls.Single(c => c.Method == "Authenticate").Args;
            // Only the first two arguments, user name and password, are checked.
            Assert.Equal(new object[] { "jdoe", "secret" }, authenticate.Take(2));
            // The server's message is shown with an "Authentication Error: " prefix.
            Assert.Equal(new[] { "Authentication Error: The user name or password is incorrect." }, Phone.Alerts);
            // The password is cleared after the failed login, and the version label reads "Version
            // " followed by the version the page was given.
            Assert.Equal(string.Empty, login.Password);
            Assert.Equal("Version 21.2.0", login.AppVersionLabelText);
        }
    }
}
