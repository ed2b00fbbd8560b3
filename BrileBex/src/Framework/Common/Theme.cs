/*
 * Three theme choices; an unset Theme holds Default, the zero value.
 */
namespace Cylavia.CC.EMF.Framework.Common
{
    public enum Theme
    {
        Default,
        Metro,
        iOS,
    }
}
