using System;
using System.Linq;

namespace Cylavia.CC.EMF.Framework.Common
{
    /*
     * This enum defines the background type used within the framework. 
     * The Gradient type gradually changes from one color, defined by the GradientColorStart property setting, to another, defined by GradientColorStop value. 
    */
    public enum BackgroundType
    {
        /// <summary>
        /// Compiles with a warning only; existing Color values still load, but a solid look is
        /// Gradient with equal start and stop colors.
        /// </summary>
        [Obsolete("Use Gradient BackgroundType with the GradientColorStart and GradientColorStop values set to the same color value instead of Color BackgroundType to get a solid color button.")]
        Color,
        Image,
        Gradient,
        GradientNoBorder,
    }
}
