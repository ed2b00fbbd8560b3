using System;
using System.Threading.Tasks;
using Cylavia.CC.EMF.Framework.Common;

namespace Cylavia.CC.EMF.Framework.CustomControls.DependencyServices
{
    /// <summary>
    /// Scans one barcode with the device's scanner or camera; BarcodeScanned brings the data the
    /// scanner reads.
    /// </summary>
    public interface IBarcodeScanner
    {
        event EventHandler<string> BarcodeScanned;

        Task<BarcodeScanResult> Scan();
    }
}
