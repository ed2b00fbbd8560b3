/*
 * Builds the job list page against scripted server answers and checks which of its lists show, the
 * page title, the headers and footers, and how a batch appears. The page's content is a
 * StackLayout whose children 1 to 4 are the no-jobs view, the bed turnover list, its icon variant
 * and the transport list. Each scenario replaces the accounts and the option answers, then builds
 * and loads a new page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrileBex.Common.Models;
using BrileBex.Tests.ViewModels;
using BrileBex.Views;
using Xamarin.Forms;
using Xunit;
using PhoneApp = BrileBex.App;

namespace BrileBex.Tests.Pages
{
    [Collection("Settings")]
    public class JobListTests
    {
        /// <summary>
        /// xUnit creates a new instance per test, so each test starts its own server with no
        /// answers or calls left over from another.
        /// </summary>
        private readonly FakeDataService server = Phone.Start();

        private class ShownJobList : JobList
        {
            /// <summary>
            /// Exposes the page's DoProcessing so the test can await the load that fills the lists.
            /// </summary>
            public Task Show() => DoProcessing();
        }

        public JobListTests()
        {
            server.Answers["GetMessageCount"] = args => 0;
            // Personal status echoes the account passed in, so the check-in flags set in each test
            // stay as given.
            server.Answers["GetPersStatus"] = args => args[0];
            PhoneApp.masterPage = new MasterPage();
        }

        /// <summary>
        /// Expects the template to build a Grid whose first child is a Label; any other shape
        /// throws an invalid cast.
        /// </summary>
        private static string TextOf(DataTemplate template) => ((Label)((Grid)template.CreateContent()).Children[0]).Text;

        [Fact]
        public async Task TheRolesAndTheIconOptionChooseTheListsTheirHeadersAndTheNoJobsFooter()
        {
            // Worklist: a checked-in transporter with a checked-in housekeeper account; no beds to turn over.
            PhoneApp.AccountModel = new AccountModel { PersNbr = 10, IsTransporter = true, IsCheckedIn = true };
            PhoneApp.AccountModelMultiUser = new AccountModel { PersNbr = 20, IsHouseKeeper = true, IsCheckedIn = true };
            server.Answers["GetSysOption"] = args => "N";
            // Only a transporter account gets jobs; the two share batch 7 and so appear as one
            // row.
            server.Answers["GetJobs"] = args => ((AccountModel)args[0]).IsTransporter
                ? new List<JobDto> { new JobDto { JobId = "T1", IsTransport = true, BatchIdNbr = 7 }, new JobDto { JobId = "T2", IsTransport = true, BatchIdNbr = 7 } }
                : new List<JobDto>();
            var page = new ShownJobList();
            await page.Show();

            var views = ((StackLayout)page.Content).Children;
            var noJobs = views[1];
            var (bto, btoIcons, transport) = ((ListView)views[2], (ListView)views[3], (ListView)views[4]);
            Assert.Equal("Worklist", page.Title);
            Assert.Equal(new[] { true, false, true }, new[] { bto.IsVisible, btoIcons.IsVisible, transport.IsVisible });
            Assert.Equal("Transport Jobs", TextOf(transport.HeaderTemplate));
            // The empty string gives the ListView a Header object to render through its
            // HeaderTemplate; a null Footer means no footer is shown.
            Assert.Equal("", transport.Header);
            Assert.Null(transport.Footer);
            var batch = (JobDto)transport.ItemsSource.Cast<object>().Single();
            Assert.Equal(("Batch", "ChevronDown4.png"), (batch.JobId, batch.BatchArrow));
            Assert.Equal("Bed Turnover Jobs", TextOf(bto.HeaderTemplate));
            Assert.Equal(new object[] { "", "" }, new[] { bto.Header, bto.Footer });
            // With no bed turnover jobs, that list carries its own "No Assigned Jobs" footer, so
            // the separate no-jobs view stays hidden.
            Assert.Equal("No Assigned Jobs", TextOf(bto.FooterTemplate));
            Assert.False(noJobs.IsVisible);

            // A housekeeper alone with the bed tile icons on and no jobs: the icon view, no headers, the no-jobs label.
            PhoneApp.AccountModel = new AccountModel { PersNbr = 10, IsHouseKeeper = true, IsCheckedIn = true };
            PhoneApp.AccountModelMultiUser = null;
            // Only the MICO option is Y, which switches bed turnover to the icon list; the GetJobs
            // answer from above still gives a non-transporter no jobs.
            server.Answers["GetSysOption"] = args => (string)args[0] == "MICO" ? "Y" : "N";
            page = new ShownJobList();
            await page.Show();

            views = ((StackLayout)page.Content).Children;
            (bto, btoIcons, transport) = ((ListView)views[2], (ListView)views[3], (ListView)views[4]);
            Assert.Equal("Bed Turnover Jobs ✔", page.Title);
            Assert.Equal(new[] { false, true, false }, new[] { bto.IsVisible, btoIcons.IsVisible, transport.IsVisible });
            // The icon list gets neither header nor footer, so the empty state falls to the
            // no-jobs view at index 1.
            Assert.Equal(new object[] { null, null }, new[] { btoIcons.Header, btoIcons.Footer });
            Assert.True(views[1].IsVisible);
        }
    }
}
