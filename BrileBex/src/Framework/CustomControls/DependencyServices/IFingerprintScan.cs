using System;
using Cylavia.CC.EMF.Framework.Common;

namespace Cylavia.CC.EMF.Framework.CustomControls.DependencyServices
{
    /// <summary>
    /// Fingerprint authentication: whether it is available, the scan and its state.
    /// </summary>
    public interface IFingerprintScan
    {
        event EventHandler<ScanningStateChangedEventArgs> StateChanged;

        FingerPrintScanStatus IsFingerPrintScanAvailable { get; }

        ScanningState State { get; }

        void Authenticate(string reason, Action<string> successHandler, Action<string> failureHandler, string keyName);

        void CancelScan();
    }
}
