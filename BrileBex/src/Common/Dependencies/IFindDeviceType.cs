/*
 * Platform hook reporting whether the app runs on a Zebra device.
 */
namespace BrileBex.Common.Dependencies
{
    public interface IFindDeviceType
    {
        bool IsZebraDevice();
    }
}
