/*
 * Seven device size classes, tablets then phones, with explicit values 0 to 6.
 */
namespace Cylavia.CC.EMF.Framework.Common
{
    public enum DeviceType
    {
        Tablet7Inch = 0,
        Tablet10Inch = 1,
        Phone4Inch = 2,
        Phone5Inch = 3,
        Phone55Inch = 4,
        Phone6Inch = 5,
        Phone65Inch = 6,
    }
}
