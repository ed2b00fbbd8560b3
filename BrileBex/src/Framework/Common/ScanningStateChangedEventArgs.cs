using System;

namespace Cylavia.CC.EMF.Framework.Common
{
    /// <summary>
    /// Carries the fingerprint scan's new state.
    /// </summary>
    public class ScanningStateChangedEventArgs : EventArgs
    {
        public ScanningState State { get; set; }
    }
}
