using ZXing;

namespace Cylavia.CC.EMF.Framework.Common
{
    /// <summary>
    /// What a barcode scan gave: the data and its format, or an error message when nothing was
    /// read.
    /// </summary>
    public class BarcodeScanResult
    {
        public string Data { get; set; }

        public BarcodeFormat BarcodeFormatType { get; set; }

        public string ErrorMessage { get; set; }
    }
}
