namespace Cylavia.CC.EMF.Framework.CustomControls.Droid
{
    /// <summary>
    /// Droid theme types that are preset in the android.
    /// </summary>
    public enum EMFThemeType
    {
        /// <summary>
        /// The light theme.
        /// </summary>
        Light,

        /// <summary>
        /// The dark theme.
        /// </summary>
        Dark,

        /// <summary>
        /// The dialog theme.
        /// </summary>
        Dialog,

        /// <summary>
        /// The custom theme.
        /// </summary>
        Custom,

        /// <summary>
        /// The android device's default theme
        /// </summary>
        DeviceDefault
    }
}
