/*
 * Image format choice between Jpg (0) and Png (1), numbered explicitly.
 */
namespace Cylavia.CC.EMF.Framework.Common
{
    public enum ImageFormatType
    {
        Jpg = 0,
        Png = 1,
    }
}
