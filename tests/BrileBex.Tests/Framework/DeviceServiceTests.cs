/*
 * Drives the framework's fingerprint scanner, speech interpreter and list activity on a device
 * session, changes the simulated phone through session.Phone, and checks what the services report
 * back. Each test opens its own Session with a using declaration, so the session is disposed when
 * the test returns. Calls that touch the UI run through FrameworkPhone.OnMain, and the assertions
 * then run on the test thread. Being in the "Settings" xUnit collection keeps these tests from
 * running in parallel with the other classes in that collection, which matters because the
 * screenshot test changes a static flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using AndroidDevice;
using BrileBex.Tests.OnDevice;
using Cylavia.CC.EMF.Framework.Common;
using Cylavia.CC.EMF.Framework.CustomControls.DependencyServices;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Activties;
using Cylavia.CC.EMF.Framework.CustomControls.Helpers;
using Xamarin.Forms;
using Xunit;

namespace BrileBex.Tests.Framework
{
    /// <summary>The framework's fingerprint and speech services and its activities, on the phone.</summary>
    [Collection("Settings")]
    public class DeviceServiceTests
    {
        [Fact]
        public void FingerprintScanIsAvailableOnlyWithASensorALockScreenAndAnEnrolledFinger()
        {
            using var session = new Session();
            var phone = session.Phone;
            var scanner = DependencyService.Get<IFingerprintScan>();
            var reasons = new List<string>();

            // The three conditions are broken one at a time while the earlier ones hold, so each
            // captured Reason comes from exactly one missing condition, and the expected list
            // follows this order.
            phone.Fingerprint.HardwarePresent = false;
            reasons.Add(scanner.IsFingerPrintScanAvailable.Reason);
            phone.Fingerprint.HardwarePresent = true;
            phone.Keyguard.IsKeyguardSecure = false;
            reasons.Add(scanner.IsFingerPrintScanAvailable.Reason);
            phone.Keyguard.IsKeyguardSecure = true;
            // The sensor and secure keyguard are back here, so emptying the enrolled list leaves
            // enrollment as the only gap; the test relies on the property reflecting the phone's
            // state at the moment it is read.
            phone.Fingerprint.Enrolled.Clear();
            reasons.Add(scanner.IsFingerPrintScanAvailable.Reason);
            Assert.False(scanner.IsFingerPrintScanAvailable.Available);
            phone.Fingerprint.Enrolled.Add("right thumb");

            Assert.Equal(new[]
            {
                "This device does not have a fingerprint scanner.",
                "Secure lock screen hasn't been set up. Goto Settings > Security to set up a keyguard.",
                "Register a fingerprint at Settings > Security > Fingerprint.",
            }, reasons);
            Assert.True(scanner.IsFingerPrintScanAvailable.Available);
        }

        [Fact]
        public void FingerprintScanMovesThroughItsStatesAndCallsTheHandlers()
        {
            using var session = new Session();
            var phone = session.Phone;
            var scanner = DependencyService.Get<IFingerprintScan>();
            var states = new List<ScanningState>();
            var heard = new List<string>();
            // States are recorded in the order StateChanged raises them, one entry per transition.
            scanner.StateChanged += (s, e) => states.Add(e.State);

            // Trace: this Authenticate raises Scanning, the unenrolled "left index" touch raises
            // Failed and calls the failure callback, and "right thumb" raises Success and calls
            // the success callback. The second Authenticate raises Scanning again, and CancelScan
            // raises AppCancelled without calling either callback, so heard ends with two entries.
            FrameworkPhone.OnMain(() => scanner.Authenticate("Sign in", ok => heard.Add("ok: " + ok), failed => heard.Add("failed: " + failed), "BrileBexKey"));
            FrameworkPhone.OnMain(() => phone.Fingerprint.Touch("left index"));
            FrameworkPhone.OnMain(() => phone.Fingerprint.Touch("right thumb"));
            FrameworkPhone.OnMain(() => scanner.Authenticate("Sign in", ok => heard.Add("ok: " + ok), failed => heard.Add("failed: " + failed), "BrileBexKey"));
            FrameworkPhone.OnMain(() => scanner.CancelScan());

            Assert.Equal(new[] { ScanningState.Scanning, ScanningState.Failed, ScanningState.Success, ScanningState.Scanning, ScanningState.AppCancelled }, states);
            Assert.Equal(new[] { "failed: Fingerprint not recognised. Try again.", "ok: Fingerprint recognised." }, heard);
            Assert.Equal(ScanningState.AppCancelled, scanner.State);
        }

        [Fact]
        public void SpeechToTextGivesWhatTheMicrophoneHeardThroughItsActivity()
        {
            using var session = new Session();
            var phone = session.Phone;
            var speech = DependencyService.Get<ISpeechInterpreter>();
            var results = new List<SpeechToTextResponse>();
            // The handler ignores the event arguments and reads ReturnedData at the moment the
            // event fires, so each entry is what the interpreter holds for that run.
            speech.OnDataReceived += (s, e) => results.Add(speech.ReturnedData);

            // The phrase is 31 characters plus 600 dots, 631 in all; the first result is expected
            // to be cut to its first 500.
            phone.Say("Patient is ready for transport " + new string('.', 600));
            FrameworkPhone.OnMain(() => speech.StartSpeechToText());
            // The test queues no new phrase before this second start, and it is expected to come
            // back with DidInterpret false and the cancelled or no-voice message.
            FrameworkPhone.OnMain(() => speech.StartSpeechToText());

            Assert.True(results[0].DidInterpret);
            Assert.Equal(500, results[0].Text.Length);
            Assert.StartsWith("Patient is ready for transport ..", results[0].Text);
            Assert.False(results[1].DidInterpret);
            Assert.Equal("Speech Interpreter Cancelled or No Voice Detected", results[1].ErrorInfo);
            // After both runs, the speech activity must not be left on top.
            Assert.IsNotType<Cylavia.CC.EMF.Framework.CustomControls.Droid.SpeechInterpreterActivity>(phone.TopActivity);
        }

        [Fact]
        public void ListActivityBroadcastsTheChosenItemAndCloses()
        {
            using var session = new Session();
            var phone = session.Phone;
            var chosen = new List<string>();
            // The choice goes to this app's own receivers only.
            var receiver = new Receiver(intent => chosen.Add(intent.Package + ": " + intent.GetStringExtra("SelectedItem")));
            var context = Android.App.Application.Context;
            // The receiver is registered before the activity starts so the broadcast sent on the
            // click is caught; the filter admits only the selected-item action.
            context.RegisterReceiver(receiver, new IntentFilter("com.example.emf.droid.activities.listviewactivity.selecteditem"));
            var intent = new Intent(context, typeof(ListViewActivity));
            // The items go in as a string array under "ListItems"; the activity is expected to
            // show them in a ListView that is the first child of its content view.
            intent.PutExtra("ListItems", new[] { "4 West", "5 East", "ICU" });
            FrameworkPhone.OnMain(() => context.StartActivity(intent));
            var activity = (ListViewActivity)phone.TopActivity;
            var list = (Android.Widget.ListView)((ViewGroup)activity.ContentView).GetChildAt(0);
            Assert.Equal(3, list.Adapter.Count);

            // Position and id 1 are zero-based, so this clicks "5 East"; no row view is passed.
            FrameworkPhone.OnMain(() => list.PerformItemClick(null, 1, 1));

            Assert.Equal(new[] { context.PackageName + ": 5 East" }, chosen);
            // The one click both sends exactly one broadcast and finishes the activity, taking it
            // off the top.
            Assert.True(activity.IsFinishing);
            Assert.NotSame(activity, phone.TopActivity);
        }

        [Fact]
        public void ScreensOpenedWhileScreenshotsAreDisabledAreSecure()
        {
            using var session = new Session();
            var phone = session.Phone;
            var context = Android.App.Application.Context;
            var secure = new List<bool>();
            // The finally puts the static IsEnable back to false even if a step throws, so later
            // tests do not open secure windows.
            try
            {
                // The flag is set before each StartActivity because it is checked on a screen
                // opened afterwards; each activity is finished so the next pass reads a fresh
                // TopActivity.
                foreach (var disabled in new[] { true, false })
                {
                    EMFDisableScreenShotHelper.IsEnable = disabled;
                    var intent = new Intent(context, typeof(ListViewActivity));
                    intent.PutExtra("ListItems", new[] { "ICU" });
                    FrameworkPhone.OnMain(() => context.StartActivity(intent));
                    var activity = phone.TopActivity;
                    secure.Add((activity.Window.Flags & WindowManagerFlags.Secure) != 0);
                    FrameworkPhone.OnMain(() => activity.Finish());
                }
            }
            finally
            {
                EMFDisableScreenShotHelper.IsEnable = false;
            }

            Assert.Equal(new[] { true, false }, secure);
        }

        /// <summary>
        /// Forwards every intent it receives to the delegate it was given; the IntentFilter it is
        /// registered with decides what reaches it.
        /// </summary>
        private sealed class Receiver : BroadcastReceiver
        {
            private readonly Action<Intent> received;

            public Receiver(Action<Intent> received)
            {
                this.received = received;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                received(intent);
            }
        }
    }
}
