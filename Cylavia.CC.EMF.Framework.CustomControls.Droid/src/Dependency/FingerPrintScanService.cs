/*
 * Registers an Android IFingerprintScan with the dependency service, built on the support-library
 * FingerprintManagerCompat. The availability check runs three tests in order (hardware, secure
 * lock screen, enrolled fingerprints) and returns the reason for the first one that fails.
 * Authenticate repeats that check, builds a crypto object for the key name, wires the caller's
 * handlers to a callback and starts the scan with a fresh cancellation signal. Every state change
 * goes through UpdateState, which stores the state and raises StateChanged.
 */
using System;

using Android.App;
using Android.Support.V4.Hardware.Fingerprint;
using Android.Support.V4.OS;
using Cylavia.CC.EMF.Framework.Common;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Dependency;
using Cylavia.CC.EMF.Framework.CustomControls.DependencyServices;
using Xamarin.Forms;
using static Android.Support.V4.Hardware.Fingerprint.FingerprintManagerCompat;
using Application = Android.App.Application;

[assembly: Xamarin.Forms.Dependency(typeof(FingerPrintScanService))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Dependency
{
    public class FingerPrintScanService : IFingerprintScan
    {
        /// <summary>
        /// Created once from the application context and reused for every availability check and
        /// scan.
        /// </summary>
        private readonly FingerprintManagerCompat fingerprintManager;

        /// <summary>
        /// Replaced on each Authenticate call, so CancelScan reaches only the most recent scan, and
        /// the field is null before the first one.
        /// </summary>
        private CancellationSignal cancellationSignal;

        public event System.EventHandler<ScanningStateChangedEventArgs> StateChanged;

        /// <summary>
        /// Recomputed on every read, so it reflects device settings changed since the last call.
        /// </summary>
        public FingerPrintScanStatus IsFingerPrintScanAvailable => CheckFingerPrintAvailable();

        public ScanningState State => currentScanningState;

        public FingerPrintScanService()
        {
            fingerprintManager = FingerprintManagerCompat.From(Application.Context);
        }

        private ScanningState currentScanningState;

        private FingerPrintScanStatus CheckFingerPrintAvailable()
        {
            if (!fingerprintManager.IsHardwareDetected)
            {
                // Device doesn't support fingerprint authentication
                return new FingerPrintScanStatus { Available = false, Reason = "This device does not have a fingerprint scanner." };
            }

            var keyGuardManager = (KeyguardManager)Application.Context.GetSystemService(Android.Content.Context.KeyguardService);

            if (!keyGuardManager.IsKeyguardSecure)
            {
                // Keyguard is not secured
                return new FingerPrintScanStatus { Available = false, Reason = "Secure lock screen hasn't been set up. Goto Settings > Security to set up a keyguard." };
            }
            if (!fingerprintManager.HasEnrolledFingerprints)
            {
                // No fingerprint registered
                return new FingerPrintScanStatus { Available = false, Reason = "Register a fingerprint at Settings > Security > Fingerprint." };
            }

            return new FingerPrintScanStatus { Available = true, Reason = string.Empty };
        }

        public void Authenticate(string reason, Action<string> successHandler, Action<string> failureHandler, string keyName)
        {
            if (IsFingerPrintScanAvailable.Available)
            {
                var cipherHelper = new CryptoObjectHelper(keyName);

                cancellationSignal = new CancellationSignal();

                var callback = new FingerprintAuthCallback(this);
                // Failure, error and help callbacks all go to failureHandler, and only success
                // goes to successHandler.
                callback.OnFingerprintAuthenticationFailed += new FingerprintAuthCallback.FingerprintAuthenticationHandler(failureHandler);
                callback.OnFingerprintAuthenticationSucceeded += new FingerprintAuthCallback.FingerprintAuthenticationHandler(successHandler);
                callback.OnFingerprintAuthenticationError += new FingerprintAuthCallback.FingerprintAuthenticationHandler(failureHandler);
                callback.OnFingerprintAuthenticationHelp += new FingerprintAuthCallback.FingerprintAuthenticationHandler(failureHandler);

                // The state is set before the scan begins, so StateChanged listeners learn that a
                // scan is under way ahead of any result.
                UpdateState(ScanningState.Scanning);

                // Passes flags of 0 and a null handler, along with the signal that CancelScan
                // later triggers.
                fingerprintManager.Authenticate(cipherHelper.BuildCryptoObject(), 0, cancellationSignal, callback, null);
            }
            else
            {
                UpdateState(ScanningState.Error);
                // Reading the property again reruns all three checks in order to fetch the reason
                // text.
                failureHandler(IsFingerPrintScanAvailable.Reason);
            }
        }

        public void CancelScan()
        {
            // The state changes even when no scan is running, and the null-conditional skips
            // Cancel if Authenticate never created a signal.
            UpdateState(ScanningState.AppCancelled);
            cancellationSignal?.Cancel();
        }

        public void UpdateState(ScanningState state)
        {
            // The field is written before the event fires, so handlers that read State see the new
            // value.
            currentScanningState = state;
            StateChanged?.Invoke(this, new ScanningStateChangedEventArgs { State = state });
        }
    }
}
