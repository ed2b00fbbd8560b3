/*
 * Runs the app's DataService over HTTP against a MobileWebApi server hosted in the test process,
 * with its seed accounts, jobs, messages and beds. xUnit builds a new instance per test, and
 * IAsyncLifetime starts a fresh server before each test and disposes it afterwards, so every test
 * starts from unchanged seed data. The tests cover sign-in, options, job state changes, messages,
 * check-in and breaks, bed turnover requests and token renewal. Each follows one account through a
 * sequence of calls, and the assertions depend on that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BrileBex.Common.Exceptions;
using BrileBex.Common.Helpers;
using BrileBex.Common.Models;
using BrileBex.Common.Services;
using BrileBex.Tests.OnDevice;
using Microsoft.AspNetCore.Builder;
using Plugin.Settings;
using Xamarin.Essentials;
using Xunit;

namespace BrileBex.Tests.Server
{
    /// <summary>
    /// The app's DataService against the Mobile WebAPI stand-in, started here on a loopback port
    /// with its seed data and a clock the tests move on.
    /// </summary>
    [Collection("Settings")]
    public class DataServiceServerTests : IAsyncLifetime
    {
        /// <summary>
        /// A per-test settings file in the temp folder, named with a 32-digit hex Guid, keeps the
        /// URLs written below apart from other tests' settings.
        /// </summary>
        private readonly string settingsFile = Path.Combine(Path.GetTempPath(), "brilebex-server-tests-" + Guid.NewGuid().ToString("N") + ".json");
        /// <summary>
        /// The server reads time from this clock, so a test can pass token expiry by advancing it
        /// instead of waiting.
        /// </summary>
        private readonly Session.ManualClock clock = new Session.ManualClock();
        private readonly DataService service = new DataService();
        private WebApplication server;

        public async Task InitializeAsync()
        {
            // Must be set before the Settings writes below so that they land in this test's file.
            CrossSettings.FilePath = settingsFile;
            // Port 0 lets the operating system choose a free port; logging is kept to warnings.
            server = MobileWebApi.Server.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default", "Warning" }, clock);
            await server.StartAsync();
            // The bound port is only known after StartAsync, so the URL is read here; the trailing
            // slash is what makes MobileWebApiUrl + "GenerateAuthRequest" a valid address in the
            // sign-in test.
            var url = server.Urls.First() + "/";
            // Sign-in, token refresh and the data calls all go to the same server.
            Settings.MobileWebApiUrl = url;
            Settings.AuthenticateUrl = url;
            Settings.RefreshTokenUrl = url;
        }

        public async Task DisposeAsync()
        {
            // The server is stopped before its settings file is removed.
            await server.DisposeAsync();
            File.Delete(settingsFile);
        }

        private async Task<AccountModel> SignIn(string userName, string password)
        {
            // A bad password still reaches GetPerson, which returns an unauthenticated account
            // carrying the server's error instead of throwing.
            return await service.GetPerson(await service.Authenticate(userName, password, "push-" + userName));
        }

        private static List<KeyValuePair<string, string>> Options(params string[] keysAndValues)
        {
            var options = new List<KeyValuePair<string, string>>();
            for (var i = 0; i < keysAndValues.Length; i += 2)
            {
                options.Add(new KeyValuePair<string, string>(keysAndValues[i], keysAndValues[i + 1]));
            }
            return options;
        }

        [Fact]
        public async Task SignIn_GetsThePerson_AndTheLinkedAccountWithTheSameTokens()
        {
            var token = await service.Authenticate("dual", "dualrole1", "push");
            var account = await service.GetPerson(token);
            Assert.True(account.IsAuthenticated);
            Assert.Equal(1003, account.PersNbr);
            Assert.True(account.IsTransporter);
            // The signed-in person points at a second, linked account, 1004, which
            // GetPersonMultiUser loads with the same token.
            Assert.Equal(1004, account.MultiRoleUserPersNbr);
            Assert.Equal(token.AccessToken, account.DORVITOToken);

            var linked = await service.GetPersonMultiUser(token);
            Assert.True(linked.IsAuthenticated);
            Assert.Equal(1004, linked.PersNbr);
            Assert.True(linked.IsHouseKeeper);
            // The linked account sees only its own job, 6004.
            Assert.Equal(new long[] { 6004 }, (await service.GetJobs(linked)).Select(j => j.WkflowNbr));
        }

        [Fact]
        public async Task BadPassword_GivesTheServersMessage_AndNoTokens()
        {
            var account = await SignIn("tporter", "wrong");
            Assert.False(account.IsAuthenticated);
            Assert.Equal("The user name or password is incorrect.", account.Error);
            Assert.Null(account.DORVITOToken);
        }

        [Fact]
        public async Task SystemOptions_AreJsonStrings_AndAnUnknownCodeIsNull()
        {
            // The option arrives as the string "10", not as a number; an unknown code gives null.
            Assert.Equal("10", await service.GetSysOption("MSTO", false));
            Assert.Null(await service.GetSysOption("NONE", false));
        }

        [Fact]
        public async Task IdentityProviderSignIn_RedirectsToTheAppWithTokensForItsAccount()
        {
            // Starts the identity provider flow on the server and takes the access and refresh
            // tokens from the callback result.
            var result = await WebAuthenticator.AuthenticateAsync(new WebAuthenticatorOptions
            {
                Url = new Uri(Settings.MobileWebApiUrl + "GenerateAuthRequest"),
                CallbackUrl = new Uri("patientflowapp://")
            });
            var account = await service.GetPerson(new AuthModel { AccessToken = result.AccessToken, RefreshToken = result.RefreshToken });
            Assert.True(account.IsAuthenticated);
            Assert.Equal(1001, account.PersNbr);
            // After this kind of sign-in the push token is registered in a call of its own.
            Assert.True((await service.UpdatePushTokenForSamlLogin(account, "push")).Succeeded);
        }

        [Fact]
        public async Task Jobs_ListWithTheBatch_AndMoveThroughStates_UntilCompleteRefusesChange()
        {
            var account = await SignIn("tporter", "transport1");
            var jobs = await service.GetJobs(account);
            // Sorted because only the set of jobs is asserted, not the server's order; 5002 and
            // 5003 share batch 700.
            Assert.Equal(new long[] { 5001, 5002, 5003, 5004 }, jobs.Select(j => j.WkflowNbr).OrderBy(n => n));
            Assert.Equal(new long[] { 5002, 5003 }, jobs.Where(j => j.BatchIdNbr == 700).Select(j => j.WkflowNbr).OrderBy(n => n));

            var detail = await service.GetJobDetail(5001, account, account.PersNbr);
            Assert.Null(detail.Error);
            Assert.Equal("1234567", detail.MRN);
            Assert.Contains(detail.DelayReasons, r => r.WkflowStatReasCd == "ELEV");
            Assert.Contains(detail.CancelReasons, r => r.WkflowStatReasCd == "DUPL");
            // Job 6001 is not among this account's jobs, so its detail comes back with an error.
            Assert.NotNull((await service.GetJobDetail(6001, account, account.PersNbr)).Error);

            Assert.True((await service.ChangeJobState(account, 5001, "IPRG", Options())).Succeeded);
            Assert.Equal("IPRG", (await service.GetJobDetail(5001, account, account.PersNbr)).WkflowStatCd);
            // After IPRG, completing reports IPRG as the state the job left, and the job then
            // drops off the list.
            var complete = await service.ChangeJobState(account, 5001, "CMPL", Options());
            Assert.True(complete.Succeeded);
            Assert.Equal("IPRG", complete.PrevWkflowStatCd);
            Assert.DoesNotContain(await service.GetJobs(account), j => j.WkflowNbr == 5001);

            // A completed job refuses further changes, reporting CMPL as its current state along
            // with an error.
            var refused = await service.ChangeJobState(account, 5001, "IPRG", Options());
            Assert.False(refused.Succeeded);
            Assert.Equal("CMPL", refused.PrevWkflowStatCd);
            Assert.False(string.IsNullOrEmpty(refused.Error));
        }

        [Fact]
        public async Task DelayAndCancel_NeedAKnownReason_AndCancelRemovesTheJob()
        {
            var account = await SignIn("tporter", "transport1");
            // An unknown delay reason is refused and the job stays in ASGN.
            var unknown = await service.ChangeJobState(account, 5004, "DLAY", Options("delayReason", "XXXX", "delayStayWithPatientYN", "N", "delayMinutes", "15"));
            Assert.False(unknown.Succeeded);
            Assert.Equal("ASGN", unknown.PrevWkflowStatCd);
            Assert.True((await service.ChangeJobState(account, 5004, "DLAY", Options("delayReason", "ELEV", "delayStayWithPatientYN", "Y", "delayMinutes", "15"))).Succeeded);
            Assert.Equal("DLAY", (await service.GetJobDetail(5004, account, account.PersNbr)).WkflowStatCd);

            // A cancel needs a reason: a null value is refused, while a known code succeeds and
            // removes the job.
            Assert.False((await service.ChangeJobState(account, 5002, "CNCL", Options("cancelReason", null))).Succeeded);
            Assert.True((await service.ChangeJobState(account, 5002, "CNCL", Options("cancelReason", "DUPL"))).Succeeded);
            Assert.DoesNotContain(await service.GetJobs(account), j => j.WkflowNbr == 5002);
            // A later change is refused and reports CNCL, so the job remains cancelled.
            Assert.Equal("CNCL", (await service.ChangeJobState(account, 5002, "IPRG", Options())).PrevWkflowStatCd);
        }

        [Fact]
        public async Task Messages_ReadMarksRead_ReplyReachesTheSender_DeleteOneThenAll()
        {
            var account = await SignIn("tporter", "transport1");
            // Three messages come back in this order, two of them unread.
            Assert.Equal(new long[] { 8003, 8001, 8002 }, (await service.GetMessages(account)).Select(m => m.MsgNbr));
            Assert.Equal(2, await service.GetMessageCount(account));

            // Opening a message marks it read, which drops the unread count from 2 to 1.
            var read = await service.GetMessageDetail(8001, account);
            Assert.NotNull(read.ReadDateTime);
            Assert.Equal("Read", read.DelvStatDescript);
            Assert.Equal(1, await service.GetMessageCount(account));

            // Message 8002 cannot be replied to, while 8003 can; the reply then heads the
            // housekeeper's inbox, still unread.
            Assert.False((await service.SendAdHocMessage(account.PersNbr, 8002, "OK", account)).Succeeded);
            Assert.True((await service.SendAdHocMessage(account.PersNbr, 8003, "402-A is clear.", account)).Succeeded);
            var keeper = await SignIn("hkeeper", "housekeep1");
            var reply = (await service.GetMessages(keeper)).First();
            Assert.Equal(("Ad Hoc Message", "402-A is clear.", "Tom Porter"), (reply.Subject, reply.MsgText, reply.SenderName));
            Assert.Null(reply.ReadDateTime);

            Assert.True((await service.DeleteMessage(8002, account)).Succeeded);
            Assert.Equal(new long[] { 8003, 8001 }, (await service.GetMessages(account)).Select(m => m.MsgNbr));
            // Message number -1 deletes every message of this account only; the housekeeper's
            // inbox keeps its reply.
            Assert.True((await service.DeleteMessage(-1, account)).Succeeded);
            Assert.Empty(await service.GetMessages(account));
            Assert.NotEmpty(await service.GetMessages(keeper));
        }

        [Fact]
        public async Task CheckIn_Break_AndCheckOut_ChangeThePersonsStatus()
        {
            var account = await SignIn("tporter", "transport1");
            Assert.False((await service.GetPersStatus(account)).IsCheckedIn);
            // An empty check-in code is refused; code 4711 checks the transporter in.
            Assert.False((await service.CheckIn(account, "", "push")).Succeeded);
            Assert.True((await service.CheckIn(account, "4711", "push")).Succeeded);
            var status = await service.GetPersStatus(account);
            Assert.True(status.IsCheckedIn && status.CanGoOnBreak && status.CanCheckOut);

            var keeper = await SignIn("hkeeper", "housekeep1");
            // While the transporter holds 4711, the housekeeper's check-in with the same code
            // fails with an error that names its holder.
            Assert.Contains("Tom Porter", (await service.CheckIn(keeper, "4711", "push")).Error);

            Assert.True((await service.PutOnBreak(account)).Succeeded);
            status = await service.GetPersStatus(account);
            Assert.True(status.IsOnBreak);
            // On break, neither another break nor check-out is offered, and a second break is
            // refused.
            Assert.False(status.CanGoOnBreak || status.CanCheckOut);
            Assert.False((await service.PutOnBreak(account)).Succeeded);
            Assert.True((await service.EndBreak(account)).Succeeded);
            Assert.False((await service.GetPersStatus(account)).IsOnBreak);

            Assert.True((await service.CheckOut(account)).Succeeded);
            Assert.False((await service.GetPersStatus(account)).IsCheckedIn);
            // Checking out frees 4711 for the housekeeper.
            Assert.True((await service.CheckIn(keeper, "4711", "push")).Succeeded);
        }

        [Fact]
        public async Task BtoRequest_CreatesAJobForTheCheckedInHousekeeper_AndUpdateChangesItsCleanAndPriority()
        {
            var keeper = await SignIn("hkeeper", "housekeep1");
            Assert.True((await service.CheckIn(keeper, "5001", "push")).Succeeded);
            // With long.MinValue the details list units, clean types and priorities but no beds;
            // asking with 40 lists that unit's four beds.
            var first = await service.GetBtoRequestDetails(keeper, long.MinValue);
            Assert.Equal(new[] { "4 West", "5 East" }, first.UnitList.Select(u => u.UnitName));
            Assert.Empty(first.BedList);
            Assert.Contains(first.CleanTypeList, c => c.CleanTypCd == "DISC");
            Assert.Equal(new[] { "STAT", "HIGH", "ROUT" }, first.CleanPriorityList.Select(p => p.CleanPriorityCd));
            var beds = (await service.GetBtoRequestDetails(keeper, 40)).BedList;
            Assert.Equal(new[] { "401-A", "401-B", "402-A", "402-B" }, beds.Select(b => b.BedDisplayId));

            Assert.True((await service.CreateBtoRequest(keeper, 4102, "DISC", "STAT")).Succeeded);
            var job = (await service.GetJobs(keeper)).Single(j => j.LocnNbr == 4102);
            Assert.Equal(("ASGN", "4 West 401-B", "Discharge Clean", "STAT"), (job.WkflowStatCd, job.BtoLocation, job.CleanType, job.PriorityCd));
            // A second request on a bed that already has a job is refused.
            Assert.False((await service.CreateBtoRequest(keeper, 4102, "TRAN", "ROUT")).Succeeded);

            var current = await service.BTOGetCleanTypeCleanPriority(keeper, 4102);
            Assert.Equal(("DISC", "STAT"), (current.CurrentCleanTypeCd, current.CurrentCleanPriorityCd));
            Assert.True(await service.UpdateCleanPriority(keeper, 4102, "TERM", "ROUT"));
            current = await service.BTOGetCleanTypeCleanPriority(keeper, 4102);
            Assert.Equal(("TERM", "ROUT"), (current.CurrentCleanTypeCd, current.CurrentCleanPriorityCd));
            // Bed 4104 got no request in this test, and updating it fails.
            Assert.False(await service.UpdateCleanPriority(keeper, 4104, "TERM", "ROUT"));

            var image = await service.GetCleanTypeImage(keeper, "TERM");
            // Only the first four bytes of the image are compared; an unknown clean type gives
            // null.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, image.Take(4));
            Assert.Null(await service.GetCleanTypeImage(keeper, "NONE"));
        }

        [Fact]
        public async Task ExpiredAccessToken_IsRenewedWithTheRefreshToken_AndTheCallReplayed()
        {
            var account = await SignIn("tporter", "transport1");
            var (access, refresh) = (account.DORVITOToken, account.DORVITORefreshToken);
            // 901 seconds on the test clock is expected to be past the access token's lifetime.
            clock.Advance(TimeSpan.FromSeconds(901));

            // The call still succeeds after the service renews both tokens and repeats it; the new
            // tokens are written back into the same account object.
            Assert.Equal(4, (await service.GetJobs(account)).Count);
            Assert.NotEqual(access, account.DORVITOToken);
            Assert.NotEqual(refresh, account.DORVITORefreshToken);
        }

        [Fact]
        public async Task AfterLogOut_TheRefreshIsRefused_AndTheCallThrowsUnauthorized()
        {
            var account = await SignIn("tporter", "transport1");
            // Logging out invalidates the tokens on the server, so the next data call throws
            // UnauthorizedException instead of returning a result.
            Assert.True((await service.Logout(account)).Succeeded);
            await Assert.ThrowsAsync<UnauthorizedException>(() => service.GetJobs(account));
        }
    }
}
