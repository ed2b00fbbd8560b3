// Stand-in for the ZXing.Net.Mobile packages (not served here): only the members the app and the
// framework call. Frames come from the phone's camera, which the device hands in through
// Camera.Capture; each frame is decoded with ZXing.Net.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZXing.Mobile
{
    /// <summary>The phone's camera preview: every captured frame goes to the scanners that are open.</summary>
    public static class Camera
    {
        public static event Action<LuminanceSource> FrameCaptured;

        public static void Capture(LuminanceSource frame)
        {
            FrameCaptured?.Invoke(frame);
        }

        internal static Result Decode(LuminanceSource frame)
        {
            return new BarcodeReaderGeneric().Decode(frame);
        }
    }

    public class MobileBarcodeScanner
    {
        /// <summary>Waits for the first camera frame that holds a barcode.</summary>
        public Task<Result> Scan()
        {
            var found = new TaskCompletionSource<Result>();
            Action<LuminanceSource> onFrame = null;
            onFrame = frame =>
            {
                var result = Camera.Decode(frame);
                if (result != null)
                {
                    Camera.FrameCaptured -= onFrame;
                    found.TrySetResult(result);
                }
            };
            Camera.FrameCaptured += onFrame;
            return found.Task;
        }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    using ZXing.Mobile;

    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerPage : ContentPage
    {
        public event ScanResultDelegate OnScanResult;

        public ZXingScannerPage(View customOverlay = null)
        {
            Content = customOverlay ?? new ZXingDefaultOverlay();
            IsScanning = true;
        }

        public bool IsScanning { get; set; }

        public bool IsTorchOn { get; set; }

        /// <summary>Switches the torch over; IsTorchOn is its state.</summary>
        public void ToggleTorch()
        {
            IsTorchOn = !IsTorchOn;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Camera.FrameCaptured += OnFrame;
        }

        protected override void OnDisappearing()
        {
            Camera.FrameCaptured -= OnFrame;
            base.OnDisappearing();
        }

        private void OnFrame(LuminanceSource frame)
        {
            if (!IsScanning)
                return;
            var result = Camera.Decode(frame);
            if (result != null)
                OnScanResult?.Invoke(result);
        }
    }

    /// <summary>The scanner's overlay: a three-row grid whose middle row frames the barcode.</summary>
    public class ZXingDefaultOverlay : Grid
    {
        public ZXingDefaultOverlay()
        {
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        }
    }
}
