/*
 * Starts and stops Zebra barcode scanning as awaitable platform tasks.
 */
using System.Threading.Tasks;

namespace BrileBex.Common.Dependencies
{
    public interface IZebraBarcodeScan
    {
        Task StartBarcodeScan();
        Task StopBarcodeScan();
    }
}
