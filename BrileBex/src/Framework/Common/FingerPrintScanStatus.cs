namespace Cylavia.CC.EMF.Framework.Common
{
    /// <summary>
    /// Whether a fingerprint scan can be made, and the reason when it cannot.
    /// </summary>
    public class FingerPrintScanStatus
    {
        public bool Available { get; set; }

        public string Reason { get; set; }
    }
}
