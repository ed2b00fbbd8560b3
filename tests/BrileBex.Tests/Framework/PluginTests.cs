/*
 * Finds the framework's plugins through DependencyService on a device session and drives each one:
 * barcode scans from a hardware scanner and from the camera, a notification with an image, and a
 * phone call. The phone is fed text commands through phone.Send, and later tests search the text
 * it returns for what the phone shows. The async tests await the scan task with WaitAsync, so a
 * missing result fails after 10 seconds instead of hanging the run.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Telephony;
using BrileBex.Common.Dependencies;
using BrileBex.Tests.OnDevice;
using Cylavia.CC.EMF.Framework.Common;
using Cylavia.CC.EMF.Framework.CustomControls.DependencyServices;
using Xamarin.Forms;
using Xunit;

namespace BrileBex.Tests.Framework
{
    /// <summary>The framework's plugins as the app finds them through DependencyService on the phone.</summary>
    [Collection("Settings")]
    public class PluginTests
    {
        // A 2 x 1 PNG: a red and a blue pixel.
        private const string TwoPixelPng = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAIAAAB7QOjdAAAADUlEQVR42mP4zwAE/wEHAAH/PX2MSQAAAABJRU5ErkJggg==";

        [Fact]
        public async Task BarcodeScannerReadsTheZebraScannerThroughDataWedge()
        {
            // Unlike the camera test below, this session is opened with zebra set.
            using var session = new Session(zebra: true);
            var phone = session.Phone;
            // The app's Scan button sets up its DataWedge profile on a Zebra device.
            await DependencyService.Get<IZebraBarcodeScan>().StartBarcodeScan();
            await DependencyService.Get<IZebraBarcodeScan>().StopBarcodeScan();
            // Scan is started before the scan command is sent, so its task is already waiting when
            // the data arrives.
            var scan = DependencyService.Get<IBarcodeScanner>().Scan();

            phone.Send("scan MRN-0042");

            var result = await scan.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal("MRN-0042", result.Data);
            // A scan from this scanner is expected to report the CODE_128 format.
            Assert.Equal(ZXing.BarcodeFormat.CODE_128, result.BarcodeFormatType);
        }

        [Fact]
        public async Task BarcodeScannerReadsTheCameraOnAPhoneWithoutDataWedge()
        {
            using var session = new Session();
            var phone = session.Phone;
            var scan = DependencyService.Get<IBarcodeScanner>().Scan();

            // With no zebra flag on the session, the camera path is expected to answer the
            // "camera" command.
            phone.Send("camera VIS-7781");

            var result = await scan.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal("VIS-7781", result.Data);
            Assert.Null(result.ErrorMessage);
        }

        [Fact]
        public void NotifyPostsANotificationWithItsImage()
        {
            using var session = new Session();
            var phone = session.Phone;

            DependencyService.Get<INotify>().Push("Job 12", "Bed 4 is ready", new MemoryStream(Convert.FromBase64String(TwoPixelPng)));

            // Single fails unless exactly one active notification has id 0.
            var posted = NotificationManager.FromContext(Android.App.Application.Context).GetActiveNotifications().Single(n => n.Id == 0).Notification;
            Assert.Equal("Job 12", posted.Extras.GetString(Notification.ExtraTitle));
            Assert.Equal("Bed 4 is ready", posted.Extras.GetString(Notification.ExtraText));
            // The large icon keeps the decoded image's 2 by 1 size.
            Assert.Equal(new[] { 2, 1 }, new[] { posted.LargeIcon.Width, posted.LargeIcon.Height });
            // The reply to the "open" command is searched for the notification as the phone lists
            // it.
            Assert.Contains("(notification: Job 12: Bed 4 is ready)", phone.Send("open"));
        }

        [Fact]
        public void DialerCallsTheNumber()
        {
            using var session = new Session();
            var phone = session.Phone;

            Assert.True(DependencyService.Get<IEMFDialer>().DialPhone("5551234"));

            // A successful DialPhone returns true and leaves the telephony call state off-hook.
            Assert.Equal(CallState.Offhook, TelephonyManager.FromContext(Android.App.Application.Context).CallState);
            Assert.Contains("(calling 5551234)", phone.Send("open"));
        }
    }
}
