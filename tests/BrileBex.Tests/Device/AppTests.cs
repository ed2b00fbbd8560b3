/*
 * Drives the whole app end to end, with one user task per test. Each test opens a Session inside a
 * using block and sends it text commands such as type, tap, pick, answer, row, menu, back, home,
 * open, scan, camera, notify and wifi. It then checks the text screen each command returns, where
 * dialog text starts with '| ', controls appear in brackets and list rows appear as 'row N:'. Some
 * tests reach past the screen into App's static AccountModel and DataService, or into
 * Application.Current, or build a fresh DataService to ask the server directly. The Settings
 * collection makes xUnit run these tests one after another, so no two of them touch that shared
 * static state at once.
 */
using System;
using System.Linq;
using System.Reflection;
using BrileBex.Common.Services;
using Xunit;
using PhoneApp = BrileBex.App;

namespace BrileBex.Tests.OnDevice
{
    /// <summary>
    /// Each of the app's jobs as a user does it: commands typed on the device stand-in running the
    /// app's Android head, against the Mobile WebAPI stand-in, read back from the text screen.
    /// </summary>
    [Collection("Settings")]
    public class AppTests
    {
        [Fact]
        public void ConnectionSettings_RefusesAnEmptyAndAWrongUrl_AndTheServersUrlOpensLogin()
        {
            using (var session = new Session())
            {
                Assert.Contains("No URL entered", session.Send("tap Save URL"));
                session.Send("type 1 http://127.0.0.1:1/");
                Assert.Contains("URL is not Valid", session.Send("tap Save URL"));
                session.Send("type 1 " + session.Url);
                var login = session.Send("tap Save URL");
                // Only the server's own URL opens login, and the version shown there comes from
                // the seed's SysOptions ENVV value, which shows the app read the server's options.
                Assert.Contains("Version " + session.Seed["SysOptions"]["ENVV"], login);
                // With both entries still empty, Login starts disabled.
                Assert.Contains("[button: Login (disabled)]", login);
            }
        }

        [Fact]
        public void Login_AWrongPasswordGetsTheServersMessage_TheRightOneOpensTheJobs_AndRememberMeKeepsTheName()
        {
            using (var session = new Session())
            {
                // SignIn returns the screen after the attempt, and the server's own refusal text
                // appears there as a dialog line.
                var refused = session.SignIn("tporter", "wrong");
                Assert.Contains("| The user name or password is incorrect.", refused);
                session.Send("answer OK");
                // Typing into entry 2 replaces the wrong password while entry 1 keeps tporter, and
                // toggle 1 turns on Remember Me before signing in again.
                session.Send("type 2 transport1");
                session.Send("toggle 1");
                var jobs = session.Send("tap Login");
                Assert.Contains("== Transport Jobs ==", jobs);
                Assert.Contains("| Check In?", jobs);
                // A sign-in asks about checking in, and No goes straight to the job list.
                session.Send("answer No");
                session.Send("menu");
                session.Send("tap Log Out");
                // Log Out asks for confirmation. After Yes, the login page still holds the name
                // and the switch is still on, because Remember Me was set.
                var again = session.Send("answer Yes");
                Assert.Contains("[entry 1: tporter]", again);
                Assert.Contains("[switch 1: on]  Remember Me", again);
            }
        }

        [Fact]
        public void IdentityProviderLogin_SignsInWithoutAPassword()
        {
            using (var session = new Session(data: seed => seed["SysOptions"]["UIDP"] = "Y"))
            {
                session.Send("type 1 " + session.Url);
                var login = session.Send("tap Save URL");
                Assert.DoesNotContain("[entry", login);
                Assert.Contains("== Transport Jobs ==", session.Send("tap Login"));
                // The account the app signed in with is read straight from App's static
                // AccountModel.
                Assert.Equal(1001, PhoneApp.AccountModel.PersNbr);
            }
        }

        [Fact]
        public void PrivacyPolicy_OpensFromLogin_AndBackCloses()
        {
            using (var session = new Session())
            {
                session.Send("type 1 " + session.Url);
                session.Send("tap Save URL");
                Assert.Contains("== Privacy Policy ==", session.Send("tap Privacy Policy"));
                // Back from the policy returns to the login page, recognised by its Privacy Policy
                // link.
                Assert.Contains("[link: Privacy Policy]", session.Send("back"));
            }
        }

        [Fact]
        public void TransportJobs_ABatchOpensAndCloses_AndRefreshShowsTheServersChange()
        {
            using (var session = new Session())
            {
                session.SignIn("tporter", "transport1");
                var jobs = session.Send("answer No");
                // T-24002 and T-24003 form one batch. The list shows them as a single collapsed
                // row 1, tapping that row lists them as rows 2 and 3, and tapping it again hides
                // them.
                Assert.Contains("row 1: Batch", jobs);
                Assert.DoesNotContain("T-24002", jobs);
                var open = session.Send("row 1");
                Assert.Contains("row 2: T-24002", open);
                Assert.Contains("row 3: T-24003", open);
                Assert.DoesNotContain("T-24002", session.Send("row 1"));

                // The change goes through the app's DataService straight to the server, with no
                // extra fields, and Wait() blocks until it is done. The screen only shows it after
                // a refresh, and the assert on T-24001 ties job 5001 to that row.
                PhoneApp.DataService.ChangeJobState(PhoneApp.AccountModel, 5001, "IPRG", new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>()).Wait();
                Assert.Contains("T-24001  In Progress", session.Send("tap refresh"));
            }
        }

        [Fact]
        public void BedTurnoverJobs_ShowAsTextRows_OrAsIconTilesWhenTheOptionIsOn()
        {
            using (var session = new Session())
            {
                session.SignIn("hkeeper", "housekeep1");
                var text = session.Send("answer No");
                Assert.Contains("== Bed Turnover Jobs ==", text);
                Assert.Contains("5 East 502", text);
                Assert.Contains("Type:  Discharge Clean", text);
            }
            // This second session sets MICO to Y in SysOptions. The same jobs then come as tiles
            // with an image, and the clean type is no longer shown as text.
            using (var session = new Session(data: seed => seed["SysOptions"]["MICO"] = "Y"))
            {
                session.SignIn("hkeeper", "housekeep1");
                var tiles = session.Send("answer No");
                Assert.Contains("<image>", tiles);
                Assert.DoesNotContain("Type:  Discharge Clean", tiles);
            }
        }

        [Fact]
        public void TwoRoleWorker_ChecksInBothRoles_AndGetsOneWorklist()
        {
            using (var session = new Session())
            {
                session.SignIn("dual", "dualrole1");
                // For this worker, Yes to Check In asks for a device ID for each role in turn, bed
                // turnover first; 11 and 12 are the IDs typed.
                Assert.Contains("| Bed Turnover Device ID", session.Send("answer Yes"));
                session.Send("answer 11");
                Assert.Contains("| Transport Device ID", session.Send("answer OK"));
                session.Send("answer 12");
                var worklist = session.Send("answer OK");
                // With both roles checked in, bed and transport jobs share one Worklist.
                Assert.Contains("== Worklist ==", worklist);
                Assert.Contains("5 East 501", worklist);
                Assert.Contains("T-24005", worklist);
            }
        }

        [Fact]
        public void TransportJob_CameraScanOfThePatientsMrnPutsItInProgress_ThenComplete()
        {
            using (var session = new Session())
            {
                session.SignIn("tporter", "transport1");
                session.Send("answer No");
                // Row 3 is T-24001, and its detail shows the MRN 1234567 that a scan must match.
                Assert.Contains("MRN:  1234567", session.Send("row 3"));
                session.Send("tap Scan");
                // Leaving the app mid-scan and reopening it lands back on Job Detail, not in the
                // scanner.
                session.Send("home");
                Assert.Contains("== Job Detail ==", session.Send("open"));
                session.Send("back");
                session.Send("row 3");
                Assert.Contains("[button: Cancel Scan]", session.Send("tap Scan"));
                // Tapping the torch button flips its icon to flash_yellow, and the check on the
                // modal ZXingScannerPage shows the torch itself is on.
                Assert.Contains("[button: flash_yellow]", session.Send("tap flash_off"));
                Assert.True(PhoneApp.Current.MainPage.Navigation.ModalStack.OfType<ZXing.Net.Mobile.Forms.ZXingScannerPage>().Single().IsTorchOn);
                // A camera barcode equal to the MRN starts the job and returns to the list, with
                // T-24001 now In Progress.
                Assert.Contains("T-24001  In Progress", session.Send("camera 1234567"));
                Assert.Contains("[button: Complete]", session.Send("row 3"));
                // Complete takes the job off the list.
                Assert.DoesNotContain("T-24001", session.Send("tap Complete"));
            }
        }

        [Fact]
        public void TransportJob_ZebraScanOfAnotherBarcodeAsksBeforeStarting()
        {
            // With zebra: true, the session scans with the hardware scanner instead of the camera,
            // and the screen shows [scanner on] while it is active.
            using (var session = new Session(zebra: true))
            {
                session.SignIn("tporter", "transport1");
                session.Send("answer No");
                // A scan left on T-24001's page by going back does not take the next page's barcode.
                session.Send("row 3");
                session.Send("tap Scan");
                session.Send("back");
                session.Send("row 2");
                var scanning = session.Send("tap Scan");
                Assert.Contains("[scanner on]", scanning);
                Assert.Contains("[button: Cancel Scan]", scanning);
                // Row 2 here is T-24004. Scanning T-24001's MRN on it is a mismatch, so the app
                // asks before starting.
                Assert.Contains("| Cannot Match Patient", session.Send("scan 1234567"));
                var list = session.Send("answer Yes");
                Assert.Contains("T-24004  <flag_warning>  <flag_important>  In Progress", list);
                // Yes starts T-24004 anyway, with two flags on its row. T-24001 stays Assigned,
                // which shows the scan left on its page did not apply.
                Assert.Contains("T-24001  Assigned", list);
            }
        }

        [Fact]
        public void TransportJob_DelayWithAReasonAndMinutes_ThenCancelWithAReason()
        {
            using (var session = new Session())
            {
                session.SignIn("tporter", "transport1");
                session.Send("answer No");
                session.Send("row 3");
                session.Send("tap Delay");
                // Chooses item 2 of the delay reason picker before the minutes are typed.
                session.Send("pick 1 2");
                session.Send("type 1 0");
                // Zero minutes is refused with the 1-999 range message, and 15 then goes through.
                Assert.Contains("Please Enter a Number Between 1-999", session.Send("tap Submit"));
                session.Send("type 1 15");
                Assert.Contains("T-24001  Delayed", session.Send("tap Submit"));
                session.Send("row 3");
                session.Send("tap Cancel Job");
                session.Send("pick 1 0");
                // Cancelling with the first reason removes the job from the list.
                Assert.DoesNotContain("T-24001", session.Send("tap Submit"));

                // A job completed elsewhere meanwhile: the warning shows, and no busy indicator with it.
                session.Send("row 2");
                session.Send("tap Delay");
                session.Send("pick 1 0");
                session.Send("type 1 5");
                // T-24004, job 5004, is completed on the server between filling in the delay and
                // submitting it.
                PhoneApp.DataService.ChangeJobState(PhoneApp.AccountModel, 5004, "CMPL", new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>()).Wait();
                var warning = session.Send("tap Submit");
                Assert.Contains("| Job has been updated elsewhere, press OK to refresh job list", warning);
                Assert.DoesNotContain("(busy", warning);
                // OK reloads the list, which no longer has the completed job.
                Assert.DoesNotContain("T-24004", session.Send("answer OK"));
            }
        }

        [Fact]
        public void BedTurnoverJob_InProgressAndComplete_DelayAndCancel()
        {
            using (var session = new Session())
            {
                session.SignIn("hkeeper", "housekeep1");
                session.Send("answer No");
                Assert.Contains("Bed:  5 East 502", session.Send("row 1"));
                // In Progress and Complete need no reason or minutes, and the detail's Status line
                // shows each change.
                session.Send("tap In Progress");
                Assert.Contains("Status:  In Progress", session.Send("row 1"));
                Assert.DoesNotContain("5 East 502", session.Send("tap Complete"));
                session.Send("row 1");
                session.Send("tap Delay");
                session.Send("pick 1 0");
                session.Send("type 1 10");
                session.Send("tap Submit");
                Assert.Contains("Status:  Delayed", session.Send("row 1"));
                session.Send("back");
                session.Send("row 2");
                session.Send("tap Cancel Job");
                session.Send("pick 1 1");
                // Row 2 is the 402-A bed, and cancelling it with a reason takes it off the list.
                Assert.DoesNotContain("402-A", session.Send("tap Submit"));

                // A job completed elsewhere meanwhile: the warning shows, and no busy indicator with it.
                session.Send("row 1");
                session.Send("tap Cancel Job");
                session.Send("pick 1 0");
                // Job 6001, the bed now on row 1, is completed on the server while its cancel form
                // is open.
                PhoneApp.DataService.ChangeJobState(PhoneApp.AccountModel, 6001, "CMPL", new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>()).Wait();
                var warning = session.Send("tap Submit");
                Assert.Contains("| Job has been updated elsewhere, press OK to refresh job list", warning);
                Assert.DoesNotContain("(busy", warning);
            }
        }

        [Fact]
        public void CheckInWithADeviceId_BreakOnAndOff_ThenCheckOutSignsOut()
        {
            using (var session = new Session())
            {
                session.SignIn("tporter", "transport1");
                // This one-role worker is asked for a single device ID, and 42 checks them in.
                session.Send("answer Yes");
                Assert.Contains("| Successfully Checked In", session.Send("answer 42"));
                session.Send("answer OK");
                session.Send("menu");
                session.Send("tap Go On Break");
                Assert.Contains("| Successfully Put On Break", session.Send("answer Yes"));
                session.Send("answer OK");
                // While the worker is on break, the menu item reads Go Off Break.
                Assert.Contains("Go Off Break", session.Send("menu"));
                session.Send("tap Go Off Break");
                Assert.Contains("| Successfully Taken Off Break", session.Send("answer Yes"));
                session.Send("answer OK");
                session.Send("menu");
                session.Send("tap Check Out");
                // Check Out signs out all the way back to the Connection Settings page.
                Assert.Contains("[link: Connection Settings]", session.Send("answer Yes"));
                var service = new DataService();
                // A fresh DataService signs in on its own to ask the server, so the check does not
                // rely on the app's state. The person must show as not checked in.
                var account = service.GetPerson(service.Authenticate("tporter", "transport1", null).Result).Result;
                Assert.False(service.GetPersStatus(account).Result.IsCheckedIn);
            }
        }

        [Fact]
        public void Inbox_OpenReplyDelete_AndDeleteAll_AndAnEmptyReplyCannotBeSent()
        {
            using (var session = new Session())
            {
                session.SignIn("tporter", "transport1");
                session.Send("answer No");
                session.Send("menu");
                var inbox = session.Send("tap Inbox");
                // The first message offers Reply and Delete by swipe.
                Assert.Contains("row 1: Hana Keeper", inbox);
                Assert.Contains("(swipe: Reply, Delete)", inbox);
                Assert.Contains("Is 402-A clear for cleaning yet?", session.Send("row 1"));
                session.Send("tap Reply");
                session.Send("type 1 x");
                // After typing x, type 1 with no text clears the reply and Send turns disabled, so
                // an empty reply cannot go out.
                Assert.Contains("[button: Send (disabled)]", session.Send("type 1"));
                session.Send("type 1 On my way");
                Assert.Contains("| Message Sent", session.Send("tap Send"));
                session.Send("answer OK");
                // Row 3, the Job Assigned message, has no Reply button.
                Assert.DoesNotContain("[button: Reply]", session.Send("row 3"));
                session.Send("back");
                session.Send("swipe 3 Delete");
                // Swiping row 3 to Delete and confirming removes that message.
                Assert.DoesNotContain("Job Assigned", session.Send("answer Yes"));
                session.Send("tap light_edit_trash");
                // The trash button deletes every message after one confirmation.
                Assert.Contains("No Messages", session.Send("answer Yes"));
            }
        }

        [Fact]
        public void RequestBedClean_ForAFreeBed_BecomesAJobOfTheHousekeeper()
        {
            using (var session = new Session())
            {
                session.SignIn("tporter", "transport1");
                session.Send("answer No");
                session.Send("menu");
                session.Send("tap Request Bed Clean");
                // Each pick sets one of the form's four pickers. No Error dialog after Submit
                // means the server took the request.
                session.Send("pick 1 0");
                session.Send("pick 2 1");
                session.Send("pick 3 0");
                session.Send("pick 4 2");
                Assert.DoesNotContain("| Error", session.Send("tap Submit"));

                // The server gives the clean to the housekeeper with the fewest open jobs: dual's
                // housekeeper account.
                var service = new DataService();
                // GetPersonMultiUser gives dual's housekeeper account, and the new job must carry
                // the bed and clean type the picks chose.
                var housekeeper = service.GetPersonMultiUser(service.Authenticate("dual", "dualrole1", null).Result).Result;
                Assert.Contains(service.GetJobs(housekeeper).Result, j => j.BtoLocation == "4 West 401-B" && j.CleanType == "Discharge Clean");
            }
        }

        [Fact]
        public void UpdateBtoJobs_ShowsTheBedsCurrentCleanAndSavesANewPriority()
        {
            using (var session = new Session())
            {
                session.SignIn("hkeeper", "housekeep1");
                session.Send("answer No");
                session.Send("menu");
                session.Send("tap Update BTO");
                session.Send("pick 1 0");
                var bed = session.Send("pick 2 0");
                // Choosing a bed fills pickers 3 and 4 with that bed's current clean type and
                // priority, here Discharge Clean at Stat.
                Assert.Contains("[picker 3: Select Clean Type = Discharge Clean]", bed);
                Assert.Contains("[picker 4: Select Clean Priority = Stat]", bed);
                session.Send("pick 4 2");
                session.Send("tap Submit");
                var job = PhoneApp.DataService.GetJobs(PhoneApp.AccountModel).Result.Single(j => j.WkflowNbr == 6001);
                // Item 2 of the priority picker saves as ROUT on job 6001, read back through the
                // app's DataService.
                Assert.Equal("ROUT", job.PriorityCd);
            }
        }

        [Fact]
        public void AnExpiredAccessToken_IsRenewedWithoutSigningOut()
        {
            using (var session = new Session())
            {
                session.SignIn("tporter", "transport1");
                session.Send("answer No");
                var token = PhoneApp.AccountModel.DORVITOToken;
                // The session's clock moves an hour on, not the wall clock. The refresh still
                // loads the jobs and the app's access token has changed, so the token was renewed
                // rather than the user signed out.
                session.Clock.Advance(TimeSpan.FromHours(1));
                var jobs = session.Send("tap refresh");
                Assert.DoesNotContain("Session Ended", jobs);
                Assert.Contains("T-24001", jobs);
                Assert.NotEqual(token, PhoneApp.AccountModel.DORVITOToken);
            }
        }

        [Fact]
        public void HomePastTheIdleTimeout_ThenOpen_SignsOut()
        {
            using (var session = new Session())
            {
                session.SignIn("tporter", "transport1");
                session.Send("answer No");
                session.Send("home");
                // MSTO is 10 minutes; the app is made to have gone to sleep 11 minutes ago.
                typeof(PhoneApp).GetField("sleepTime", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(Xamarin.Forms.Application.Current, DateTime.Now.AddMinutes(-11));
                // The reflection finds the private sleepTime field by name, so renaming it makes
                // GetField give null and the test fail. Opening the app then resumes it past the
                // idle timeout, so the next action lands on Connection Settings and AccountModel
                // is null.
                session.Send("open");
                Assert.Contains("[link: Connection Settings]", session.Send("tap refresh"));
                Assert.Null(PhoneApp.AccountModel);
            }
        }

        [Fact]
        public void TappedNotification_OpensTheInboxForAMessage_AndTheJobsOtherwise()
        {
            using (var session = new Session())
            {
                session.SignIn("tporter", "transport1");
                session.Send("answer No");
                session.Send("home");
                // A notification with this message text opens the Inbox, while one naming a
                // transport job opens Transport Jobs.
                Assert.Contains("== Inbox ==", session.Send("notify You have a new message!"));
                session.Send("home");
                Assert.Contains("== Transport Jobs ==", session.Send("notify Transport T-24001 assigned"));
            }
        }

        [Fact]
        public void WifiOff_ShowsTheNoConnectionBanner_UntilItIsBackOn()
        {
            using (var session = new Session())
            {
                session.SignIn("tporter", "transport1");
                session.Send("answer No");
                session.Send("wifi off");
                // With WiFi off, a pull-to-refresh shows the banner, and once WiFi is back on, a
                // refresh clears it.
                Assert.Contains("No WiFi Connection.  Please Try Again.", session.Send("pull"));
                session.Send("wifi on");
                Assert.DoesNotContain("No WiFi Connection", session.Send("tap refresh"));
            }
        }
    }
}
