using Android.Support.V4.Hardware.Fingerprint;
using Cylavia.CC.EMF.Framework.Common;
using Java.Lang;

namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Dependency
{
    /// <summary>
    /// Turns the fingerprint manager's answers into the service's state and the caller's
    /// handlers: success, a finger not recognised, an error that ends the scan, or a hint. The error
    /// that a cancelled scan ends with is left out, as CancelScan has already set the state.
    /// </summary>
    public class FingerprintAuthCallback : FingerprintManagerCompat.AuthenticationCallback
    {
        private const int FingerprintErrorCanceled = 5;

        public delegate void FingerprintAuthenticationHandler(string message);

        public event FingerprintAuthenticationHandler OnFingerprintAuthenticationSucceeded;
        public event FingerprintAuthenticationHandler OnFingerprintAuthenticationFailed;
        public event FingerprintAuthenticationHandler OnFingerprintAuthenticationError;
        public event FingerprintAuthenticationHandler OnFingerprintAuthenticationHelp;

        private readonly FingerPrintScanService service;

        public FingerprintAuthCallback(FingerPrintScanService service)
        {
            this.service = service;
        }

        public override void OnAuthenticationSucceeded(FingerprintManagerCompat.AuthenticationResult result)
        {
            service.UpdateState(ScanningState.Success);
            OnFingerprintAuthenticationSucceeded?.Invoke("Fingerprint recognised.");
        }

        public override void OnAuthenticationFailed()
        {
            service.UpdateState(ScanningState.Failed);
            OnFingerprintAuthenticationFailed?.Invoke("Fingerprint not recognised. Try again.");
        }

        public override void OnAuthenticationError(int errMsgId, ICharSequence errString)
        {
            if (errMsgId == FingerprintErrorCanceled)
            {
                return;
            }
            service.UpdateState(ScanningState.Error);
            OnFingerprintAuthenticationError?.Invoke(errString?.ToString());
        }

        public override void OnAuthenticationHelp(int helpMsgId, ICharSequence helpString)
        {
            service.UpdateState(ScanningState.Warning);
            OnFingerprintAuthenticationHelp?.Invoke(helpString?.ToString());
        }
    }
}
