/*
 * Segment content kind: Text (0) or Image (1), numbered explicitly.
 */
namespace Cylavia.CC.EMF.Framework.Common
{
    public enum SegmentType
    {
        Text = 0,
        Image = 1,
    }
}
